/*
 * xUnit tests for a folder-launching program, its error log and a text box fed from process
 * output. One test runs the built program under mono as a child process; others call its entry
 * point in-process while a background thread reads the first open form's private msgbox_text field
 * and title, then closes it. Parallel runs are disabled because tests change shared static fields,
 * PATH and the log file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using DiagnosticTool;
using FolderLauncher;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Tests
{
    static string NewShortcutFolder()
    {
        // A random temp subfolder ending in Program.collectionName gives each test its own empty
        // folder.
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), Program.collectionName);
        Directory.CreateDirectory(folder);
        return folder;
    }

    static string[] RunMain()
    {
        string[] box = null;
        new Thread(() =>
        {
            while (Application.OpenForms.Count == 0) Thread.Sleep(50);
            Form form = Application.OpenForms[0];
            box = new[] { (string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form), form.Text };
            // Close is marshalled onto the form's own thread with Invoke.
            form.Invoke(new MethodInvoker(form.Close));
        }) { IsBackground = true }.Start();
        // Runs the entry point on this thread with no arguments, and box is read once it returns.
        typeof(Program).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
        return box;
    }

    [Fact]
    public void OpensShortcutFolderInExplorer()
    {
        string folder = NewShortcutFolder();
        File.WriteAllText(folder + "/a.lnk", "");
        File.WriteAllText(folder + "/b.lnk", "");
        var start = new ProcessStartInfo("mono", "\"" + typeof(Program).Assembly.Location + "\"") { WorkingDirectory = Path.GetDirectoryName(folder), UseShellExecute = false, RedirectStandardOutput = true };
        // Prepends the stubs directory, resolved against the runner's working directory, so it is
        // searched before the usual PATH.
        start.EnvironmentVariables["PATH"] = Path.GetFullPath("../../../../stubs:") + start.EnvironmentVariables["PATH"];
        Process mono = Process.Start(start);
        Assert.True(mono.WaitForExit(30000));
        // Expects each .lnk name on its own line, in order.
        Assert.Equal("a.lnk\nb.lnk\n", mono.StandardOutput.ReadToEnd());
    }

    [Fact]
    public void MissingFolderShowsErrorAndLogsNothing()
    {
        File.Delete(Program.ErrLog);
        // A random relative name that does not exist.
        Program.shortcutFolderPath = Path.GetRandomFileName();
        Assert.Equal(new[] { "Shortcut Folder not found!", "Error" }, RunMain());
        Assert.False(File.Exists(Program.ErrLog));
    }

    [Fact]
    public void ExplorerThatCannotStartShowsErrorAndAppendsToLog()
    {
        File.Delete(Program.ErrLog);
        Program.shortcutFolderPath = NewShortcutFolder();
        string path = Environment.GetEnvironmentVariable("PATH");
        // With PATH pointing nowhere, starting the explorer fails; running twice checks the log
        // grows to two lines.
        Environment.SetEnvironmentVariable("PATH", "/nowhere");
        string[] box = RunMain();
        RunMain();
        Environment.SetEnvironmentVariable("PATH", path);
        Assert.Equal("Error", box[1]);
        Assert.StartsWith("Error: ", box[0]);
        string[] log = File.ReadAllLines(Program.ErrLog);
        Assert.Equal(2, log.Length);
        // Substring(7) drops the 7-character "Error: " prefix; each line must carry a date, a
        // 12-hour time with AM/PM and that message.
        Assert.All(log, line => Assert.Matches(@"^Error: \d\d/\d\d/\d{4}, \d{1,2}:\d\d:\d\d [AP]M " + Regex.Escape(box[0].Substring(7)) + "$", line));
    }

    [Fact]
    public void WriteLogCreatesThenAppendsToErrLog()
    {
        File.Delete(ErrorLogging.ErrLog);
        ErrorLogging.WriteLog("first");
        ErrorLogging.WriteLog("second");
        Assert.Equal(new[] { "first", "second" }, File.ReadAllLines(ErrorLogging.ErrLog));
    }

    [Fact]
    public void GotDataPutsNonEmptyOutputLinesInTextBox()
    {
        StdOutput.textBox = new TextBox();
        StdOutput.textBox.CreateControl();
        var process = new Process { StartInfo = new ProcessStartInfo("sh", "-c \"echo one; echo; echo two\"") { UseShellExecute = false, RedirectStandardOutput = true } };
        process.OutputDataReceived += StdOutput.GotData;
        process.Start();
        process.BeginOutputReadLine();
        // Pumps window messages for up to 10 s until "two" appears.
        for (var clock = Stopwatch.StartNew(); !StdOutput.textBox.Text.Contains("two") && clock.ElapsedMilliseconds < 10000; )
            Application.DoEvents();
        // The blank echo line must not reach the box.
        Assert.Equal("one\ntwo\n", StdOutput.textBox.Text);
    }
}
