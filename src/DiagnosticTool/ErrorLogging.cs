/*
 * Appends one line per WriteLog call to a log file in the temp folder. Each call opens, writes and
 * closes the file, so the shared stream and writer are only set while a write is in progress.
 */
using System.IO;

namespace DiagnosticTool
{
	public class ErrorLogging
	{
		public static FileStream fileStream;

		public static StreamWriter streamWriter;

		public static string ErrLog=Path.GetTempPath() + "\\Diag_ERR.LOG";

		public static void OpenFile()
		{
			if (File.Exists(ErrLog))
			{
				fileStream = new FileStream(ErrLog, FileMode.Append, FileAccess.Write);
			}
			else
			{
				fileStream = new FileStream(ErrLog, FileMode.Create, FileAccess.Write);
			}
			streamWriter = new StreamWriter(fileStream);
		}

		public static void WriteLog(string strContents)
		{
			OpenFile();
			streamWriter.WriteLine(strContents);
			CloseFile();
		}

		public static void CloseFile()
		{
			// The writer is closed first so its buffered text is flushed into the stream before
			// the stream closes.
			streamWriter.Close();
			fileStream.Close();
		}
	}
}
