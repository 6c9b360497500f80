using System;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace SolvoZo.Squid.Extra
{
    public static class ErrorLogger
    {
        #region Public Fields

        public static string CURRENT_LOGFILE = Path.GetTempPath() + "Squid" + DateTime.Now.ToString("ddMMyy") + ".log";

        #endregion Public Fields

        #region Public Methods

        public static void Log(string message)
        {
            CURRENT_LOGFILE = Path.GetTempPath() + "Squid" + DateTime.Now.ToString("ddMMyy") + ".log";
            Log(CURRENT_LOGFILE, message);
        }

        /// <summary>
        /// Writes the specified message to the log files.
        /// Error messages are written to the console when the file cannot be created/written.
        /// </summary>
        /// <param name="logFile">Full path to the log file.</param>
        /// <param name="message">The message to log.</param>
        public static void Log(string logFile, string message)
        {
            try
            {
                // closed also when a write fails
                using (StreamWriter writer = File.AppendText(logFile))
                {
                    writer.WriteLine(DateTime.Now.ToString("HHmmss"));
                    writer.WriteLine(message);
                    writer.Flush();
                }
            }
            catch (ArgumentException)
            {
                Console.WriteLine("Error Writing Log File");
            }
            catch (IOException)
            {
                Console.WriteLine("Error Writing Log File");
            }
            catch (UnauthorizedAccessException)
            {
                Console.WriteLine("Error Writing Log File");
            }
        }

        /// <summary>
        /// Writes the string form of the specified <paramref name="obj"/> to the log file.
        /// Error messages are written to the console when the file cannot be created/written.
        /// </summary>
        /// <param name="obj">Any object.</param>
        public static void Log(object obj)
        {
            if (obj != null)
            {
                Log(obj.ToString());
            }
        }

        /// <summary>
        /// Writes the string form of the specified <paramref name="obj"/> to the log file.
        /// </summary>
        /// <param name="logFile">Full path to the log file.</param>
        /// <param name="obj">Any object.</param>
        public static void Log(string logFile, object obj)
        {
            Log(logFile, obj.ToString());
        }

        /// <summary>
        /// Writes the message from the specified <paramref name="ex"/> exception to the log file.
        /// </summary>
        /// <param name="ex">An exception.</param>
        public static void Log(Exception ex)
        {
            string message = ExceptionToString(ex);
            Log(message);
        }

        /// <summary>
        /// Writes the message from the specified <paramref name="ex"/> exception to the log file.
        /// </summary>
        /// <param name="logFile">Full path to the log file.</param>
        /// <param name="ex">An exception.</param>
        public static void Log(string logFile, Exception ex)
        {
            string message = ExceptionToString(ex);
            Log(logFile, message);
        }

        /// <summary>
        /// Writes the exception message with an aditional error message to the log file.
        /// </summary>
        /// <param name="ex">The exception.</param>
        /// <param name="message">The additional error message.</param>
        public static void Log(Exception ex, string message)
        {
            message += Environment.NewLine + ExceptionToString(ex);
            Log(message);
        }

        /// <summary>
        /// Writes the exception message with an aditional error message to the log file.
        /// </summary>
        /// <param name="logFile">Full path to the log file.</param>
        /// <param name="ex">The exception.</param>
        /// <param name="message">The additional error message.</param>
        public static void Log(string logFile, Exception ex, string message)
        {
            message += Environment.NewLine + ExceptionToString(ex);
            Log(logFile, message);
        }

        /// <summary>
        /// Delete the log files from past days. Should be called at the beggining of each application execution.
        /// It purges the temp directory from all the log files whose date of creation is not today.
        /// </summary>
        public static void Clean()
        {
            try
            {
                string[] files = Directory.GetFiles(Path.GetTempPath(), "Squid*.log", SearchOption.TopDirectoryOnly);
                foreach (string filePath in files)
                {
                    try
                    {
                        FileInfo file = new FileInfo(filePath);
                        DateTime dt = file.CreationTime;
                        if (dt.Date != DateTime.Today.Date) { file.Delete(); }
                    }
                    catch (IOException) { }
                    catch (ArgumentException) { }
                    catch (UnauthorizedAccessException) { }
                }
            }
            catch (IOException) { }
            catch (ArgumentException) { }
            catch (UnauthorizedAccessException) { }
        }

        internal static string ExceptionToString(Exception ex)
        {
            StringBuilder message = new StringBuilder();
            message.Append("EX:   " + ex.GetType().FullName + " : " + ex.Message + Environment.NewLine);
            message.Append("ST:   " + ex.StackTrace + Environment.NewLine);
            if (ex.InnerException != null)
            {
                message.Append("--EX: " + ex.InnerException.GetType().FullName + " : " + ex.InnerException.Message + Environment.NewLine);
                message.Append("--ST: " + ex.InnerException.StackTrace + Environment.NewLine);
                if (ex.InnerException.InnerException != null)
                {
                    message.Append("----EX: " + ex.InnerException.InnerException.GetType().FullName + " : " + ex.InnerException.InnerException.Message + Environment.NewLine);
                    message.Append("----ST: " + ex.InnerException.InnerException.StackTrace + Environment.NewLine);
                    if (ex.InnerException.InnerException.InnerException != null)
                    {
                        message.Append("------EX: " + ex.InnerException.InnerException.InnerException.GetType().FullName + " : " + ex.InnerException.InnerException.InnerException.Message + Environment.NewLine);
                        message.Append("------ST: " + ex.InnerException.InnerException.InnerException.StackTrace + Environment.NewLine);
                    }
                }
            }
            return message.ToString();
        }

        #endregion Public Methods
    }
}
