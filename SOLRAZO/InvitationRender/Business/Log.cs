/*
 * Appends timestamped text entries to per-day log files in a LOG folder beside the executable.
 * Three static methods share one procedure and differ only in the file-name prefix: ERROR_, FACE_
 * or INFO_. Each call builds the whole entry in memory, opens the day's file, writes once and
 * disposes the writer, so no state is kept between calls. Any exception raised while logging is
 * caught and discarded, so catch blocks elsewhere can call these methods without a second
 * exception escaping.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace SOLRAZO.InvitationRender.Business
{
    public class Log
    {
        /// <summary>
        /// Writes one entry to the day's ERROR_ file. Null or empty input writes nothing and
        /// creates no folder.
        /// </summary>
        public static void Error(string error)
        {
            try
            {
                if (!string.IsNullOrEmpty(error))
                {
                    // Application.StartupPath is the executable's folder, so the LOG folder sits
                    // beside the program rather than in the current working directory.
                    string logPath = Path.Combine(Application.StartupPath, "LOG");
                    if (!Directory.Exists(logPath))
                        Directory.CreateDirectory(logPath);
                    // The date is local time in day-month-year form with two-digit day and month,
                    // so a new file starts each local day. ToUpper has no effect on digits and
                    // dashes.
                    string logFile = Path.Combine(logPath, "ERROR_" + DateTime.Now.ToString("dd-MM-yyyy").ToUpper() + ".TXT");
                    StreamWriter sw = null;
                    StringBuilder strLogMsg = new StringBuilder();
                    strLogMsg.AppendLine("###########################################");
                    // Only the time of day goes into the entry, because the file name already
                    // carries the day.
                    strLogMsg.AppendLine("Date:" + DateTime.Now.ToString("HH:mm:ss"));
                    strLogMsg.AppendLine(error);
                    // Both branches leave a writer at the end of the day's file, creating the file
                    // if it does not exist yet.
                    if (File.Exists(logFile))
                        sw = File.AppendText(logFile);
                    else
                        sw = new StreamWriter(logFile);
                    sw.Write(strLogMsg.ToString());
                    // Disposing flushes the buffered text to disk.
                    sw.Dispose();
                }
            }
            catch (Exception ex)
            {
            }

        }

        /// <summary>
        /// Same steps as Error, but writes into the day's FACE_ file.
        /// </summary>
        public static void MatchFaceLog(string message)
        {
            try
            {
                if (!string.IsNullOrEmpty(message))
                {
                    string logPath = Path.Combine(Application.StartupPath, "LOG");
                    if (!Directory.Exists(logPath))
                        Directory.CreateDirectory(logPath);
                    string logFile = Path.Combine(logPath, "FACE_" + DateTime.Now.ToString("dd-MM-yyyy").ToUpper() + ".TXT");
                    StreamWriter sw = null;
                    StringBuilder strLogMsg = new StringBuilder();
                    strLogMsg.AppendLine("###########################################");
                    strLogMsg.AppendLine("Date:" + DateTime.Now.ToString("HH:mm:ss"));
                    strLogMsg.AppendLine(message);
                    if (File.Exists(logFile))
                        sw = File.AppendText(logFile);
                    else
                        sw = new StreamWriter(logFile);
                    sw.Write(strLogMsg.ToString());
                    sw.Dispose();
                }
            }
            catch (Exception ex)
            {
            }

        }

        /// <summary>
        /// Same steps as Error, but writes into the day's INFO_ file.
        /// </summary>
        public static void Info(string message)
        {
            try
            {
                if (!string.IsNullOrEmpty(message))
                {
                    string logPath = Path.Combine(Application.StartupPath, "LOG");
                    if (!Directory.Exists(logPath))
                        Directory.CreateDirectory(logPath);
                    string logFile = Path.Combine(logPath, "INFO_" + DateTime.Now.ToString("dd-MM-yyyy").ToUpper() + ".TXT");
                    StreamWriter sw = null;
                    StringBuilder strLogMsg = new StringBuilder();
                    strLogMsg.AppendLine("###########################################");
                    strLogMsg.AppendLine("Date:" + DateTime.Now.ToString("HH:mm:ss"));
                    strLogMsg.AppendLine(message);
                    if (File.Exists(logFile))
                        sw = File.AppendText(logFile);
                    else
                        sw = new StreamWriter(logFile);
                    sw.Write(strLogMsg.ToString());
                    sw.Dispose();
                }
            }
            catch (Exception ex)
            {
            }

        }
    }
}
