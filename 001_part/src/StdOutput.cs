using System.Diagnostics;

namespace DiagnosticTool
{
	public class StdOutput
	{
		public delegate void SetTextCallback(string value);

		public static void GotData(object sendingProcess, DataReceivedEventArgs outLine)
		{
			if (!string.IsNullOrEmpty(outLine.Data))
			{
				SetText(outLine.Data);
			}
		}

		public static void SetText(string value)
		{
		}
	}
}
