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
				catch (ArgumentException e)
				{
					Console.WriteLine("host: " + e.Message);
				}
			}
			return 0;
		}
	}
}
