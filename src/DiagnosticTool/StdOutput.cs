/*
 * Appends each non-empty line of a process's output to a shared text box, one line per event.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace DiagnosticTool
{
	public class StdOutput
	{
		public static TextBox textBox;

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
			// Off the box's owning thread, SetText re-runs itself there through Invoke, which then
			// takes the append branch.
			if (textBox.InvokeRequired)
			{
				textBox.Invoke(new SetTextCallback(SetText), value);
			}
			else
			{
				textBox.AppendText(value + Environment.NewLine);
			}
		}
	}
}
