// The example program: `dotnet run --project example -- SCENE < commands.txt` (see README).
using System;

namespace Example
{
	public static class Program
	{
		public static int Main(string[] _args)
		{
			Host host = new Host();
			host.Load(_args.Length > 0 ? _args[0] : "1");
			string strLine;
			while (!host.Stopped && (strLine = Console.ReadLine()) != null)
			{
				try
				{
					host.Run(strLine);
				}
				catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
				{
					// A command with a wrong name or arguments.
					Console.WriteLine("host: " + e.Message);
				}
			}
			return 0;
		}
	}
}
