// Test helper: a freshly loaded scene run through the host, with what it printed.
using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public sealed class HostRun
	{
		public readonly Host m_host;
		private readonly StringWriter m_output = new StringWriter();

		public HostRun(string _strScene, int _iFrames = 3)
		{
			Console.SetOut(m_output);
			Engine.UnloadScene();
			m_host = new Host(m_output);
			m_host.Load(_strScene);
			m_host.Frames(_iFrames);
		}

		public string Output { get { return m_output.ToString(); } }

		// Runs command lines (see README), then returns what they printed.
		public string Run(params string[] _arrLines)
		{
			int iStart = m_output.GetStringBuilder().Length;
			foreach (string strLine in _arrLines)
				m_host.Run(strLine);
			return m_output.ToString().Substring(iStart);
		}

		public static GameObject Find(string _strName)
		{
			return Host.FindObject(_strName);
		}
	}
}
