using System;
using System.IO;

namespace CommonUtils.OsDebugLog
{
    /// <summary>
    /// One shared instance. Each line holds the time, the level and the message; lines go to the
    /// console while LogFilePath is empty and are appended to that file once it is set.
    /// </summary>
    public class Logger : LoggerInterface
    {
        public static Logger Instance { get; } = new Logger();

        public string LogFilePath { get; set; } = string.Empty;

        private Logger()
        {
        }

        public void Log(LogLevel level, string msg)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + level + "] " + msg;

            if (string.IsNullOrEmpty(LogFilePath))
            {
                Console.WriteLine(line);
            }
            else
            {
                File.AppendAllText(LogFilePath, line + Environment.NewLine);
            }
        }

        public void Log(LogLevel level, Exception ex)
        {
            Log(level, ex.ToString());
        }
    }
}
