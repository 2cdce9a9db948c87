/*
 * Writes timestamped entries to per-day text files in a LOG folder under the application's startup
 * directory. Error and Info take the same steps and differ only in the file prefix and the spacing
 * of the time line. Each call opens the file, appends one entry and closes it again, and any
 * exception inside is caught and dropped, so a logging call never throws to its caller.
 */
using System;
using System.IO;
using System.Text;

namespace WindowsFormsApp.LOG
{
    public class Log
    {

        public static void Error(string error)
        {
            try
            {
                // Null or empty text is dropped without creating the folder or a file.
                if (!string.IsNullOrEmpty(error))
                {
                    string path = System.Windows.Forms.Application.StartupPath + "/LOG";

                    // The folder is created on first use, so deleting it while the program runs
                    // only makes the next call recreate it.
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }

                    // The name carries the local date as two-digit day, two-digit month and
                    // four-digit year, so all entries of one day share a file and a new file
                    // starts after midnight.
                    string logFile = System.IO.Path.Combine(path, "ERROR_" + DateTime.Now.ToString("dd-MM-yyyy").ToUpper() + ".TXT");

                    StreamWriter w = null;

                    System.Text.StringBuilder sb = new StringBuilder();
                    // Each entry opens with a separator line and holds only the time, because the
                    // date is already in the file name.
                    sb.AppendLine("###########################################");
                    sb.AppendLine("Date: " + DateTime.Now.ToString("HH:mm:ss"));
                    sb.AppendLine(error);

                    // An existing file is appended to rather than overwritten.
                    if (File.Exists(logFile))
                        w = File.AppendText(logFile);
                    else
                        w = new StreamWriter(logFile);

                    w.Write(sb.ToString());
                    // Dispose flushes the text and releases the file so the next call can open it.
                    w.Dispose();


                }
            }
            catch
            {

            }

        }


        /// <summary>
        /// Same steps as Error, but under the INFO_ prefix and with no space after "Date:".
        /// </summary>
        public static void Info(string message)
        {
            try
            {
                if (!string.IsNullOrEmpty(message))
                {
                    string path = System.Windows.Forms.Application.StartupPath + "/LOG";

                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }

                    string logFile = System.IO.Path.Combine(path, "INFO_" + DateTime.Now.ToString("dd-MM-yyyy").ToUpper() + ".TXT");

                    StreamWriter w = null;

                    System.Text.StringBuilder sb = new StringBuilder();
                    sb.AppendLine("###########################################");
                    sb.AppendLine("Date:" + DateTime.Now.ToString("HH:mm:ss"));
                    sb.AppendLine(message);

                    if (File.Exists(logFile))
                        w = File.AppendText(logFile);
                    else
                        w = new StreamWriter(logFile);

                    w.Write(sb.ToString());
                    w.Dispose();


                }
            }
            catch
            {

            }


        }


    }
}
