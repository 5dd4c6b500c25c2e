// Stand-in for the maker's logging library Diagnostics.Logging.Applet, which is not part of this
// product. Each log appends one timestamped line (level, source, message) to the file of its name.
using System;
using System.Collections.Generic;
using System.IO;

namespace Diagnostics.Logging.Applet
{
	public class LogManager
	{
		private static readonly LogManager m_instance = new LogManager();
		private readonly Dictionary<string, Log> m_logs = new Dictionary<string, Log>(StringComparer.OrdinalIgnoreCase);

		public static LogManager Instance
		{
			get { return m_instance; }
		}

		public Log GetLog(string fileName)
		{
			lock (m_logs)
			{
				Log log;
				if (!m_logs.TryGetValue(fileName, out log))
				{
					log = new Log(fileName);
					m_logs.Add(fileName, log);
				}
				return log;
			}
		}
	}

	public class Log
	{
		private readonly string m_fileName;

		internal Log(string fileName)
		{
			m_fileName = fileName;
		}

		public void Error(string source, string msg) { Write("ERROR", source, msg); }
		public void Info(string source, string msg) { Write("INFO", source, msg); }
		public void Trace(string source, string msg) { Write("TRACE", source, msg); }

		private void Write(string level, string source, string msg)
		{
			string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}: {3}{4}", DateTime.Now, level, source, msg, Environment.NewLine);
			lock (this)
			{
				try
				{
					File.AppendAllText(m_fileName, line);
				}
				catch (Exception)
				{
					// A log that cannot be written must not stop the program.
				}
			}
		}
	}
}
