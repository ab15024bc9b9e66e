/*
 * Appends a line to a fixed log file: the current local time in general format, then the message
 * and a period.
 */
using System;
using System.IO;

namespace MiraRio.Core
{
	public class Logging
	{
		public static void LogMessageToFile(string msg)
		{
			StreamWriter sw = File.AppendText("C:\\VELRILOR\\CTi_ZALVARIA.txt");
			try
			{
				string logLine = System.String.Format("{0:G}: {1}.", System.DateTime.Now, msg);
				sw.WriteLine(logLine);
			}
			finally
			{
				sw.Close();
			}
		}
	}
}
