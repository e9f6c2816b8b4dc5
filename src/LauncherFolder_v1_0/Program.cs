/*
 * Opens a folder named after the collection, under the working directory, in Explorer, and shows
 * an error box if it is missing. If starting Explorer throws a Win32Exception, the message is
 * shown and appended with a timestamp to a log file in the temp directory. Each WriteLog call
 * opens the shared static stream and writer, writes one line, then closes both.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;

namespace FolderLauncher
{
    class Program
    {
        public static string nl = Environment.NewLine;
        public static string tempPath = Path.GetTempPath();
        /// <summary>
        /// Read once when the type is initialised, so the folder is looked up relative to the
        /// directory the launcher was started from.
        /// </summary>
        public static string collectionPath = Environment.CurrentDirectory;
        public static string collectionName = "Police Quest Collection";
        public static string ErrLog = tempPath + "\\" + collectionName + "_ERR.LOG";
        public static string shortcutFolder = collectionName;
        public static string shortcutFolderPath = Path.Combine(collectionPath, shortcutFolder);

        public static FileStream fileStream;
        public static StreamWriter streamWriter;

        static void Main(string[] args)
        {
            if (Directory.Exists(shortcutFolderPath))
            {
                try
                {
                    try
                    {
                        Process.Start("Explorer", shortcutFolderPath);
                    }
                    catch (Win32Exception ex)
                    {
                        MessageBox.Show("Error: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        WriteLog("Error: " + DateTime.Now.ToString("MM/dd/yyyy, h:mm:ss tt") + " " + ex.Message);
                    }
                }
                catch (Exception) { /* ignored */ }
            }
            else
            {
                MessageBox.Show("Shortcut Folder not found!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public static void OpenFile()
        {
            if (File.Exists(ErrLog))
            {
                // An existing log keeps its earlier lines; new entries go at its end.
                fileStream = new FileStream(ErrLog, FileMode.Append, FileAccess.Write);
            }
            else
            {
                fileStream = new FileStream(ErrLog, FileMode.Create, FileAccess.Write);
            }

            streamWriter = new StreamWriter(fileStream);
        }

        public static void WriteLog(string strComments)
        {
            // CloseFile uses the fields that OpenFile sets, so the two must run as a pair around
            // each write.
            OpenFile();
            streamWriter.WriteLine(strComments);
            CloseFile();
        }

        public static void CloseFile()
        {
            // Closing the writer first pushes its buffered line out to the file.
            streamWriter.Close();
            fileStream.Close();
        }

    }
}
