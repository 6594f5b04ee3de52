/*
 * LogEntry holds the fields of one log record with defaults; Logger.Add has an empty body, so
 * entries passed to it are not stored.
 */
using System;

namespace Sollanor.CallaDex
{
	public class LogEntry
	{
		public enum LogEntryCategory {Debug, Information, Warning, Error};

		public int ID;
		public string Source;
		public string Text = "";
		public LogEntryCategory Category = LogEntryCategory.Information;
		public DateTime CreatedAt = DateTime.Now;
	}

	public class Logger
	{
		public Logger()
		{
		}

		public void Add(LogEntry logEntry)
		{
		}
	}
}
