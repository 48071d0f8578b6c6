/*
 * Points the shared Logger at a temp file, logs one string and one exception, and checks each
 * line's level tag and text. The finally clears LogFilePath so that later tests log to the console
 * again.
 */
using System.IO;
using CommonUtils.OsDebugLog;
using Xunit;

namespace BootstrapperUtilityApp.Tests
{
    public class LoggerTests
    {
        [Fact]
        public void Log_AppendsLevelAndMessageToLogFilePath()
        {
            string path = Path.GetTempFileName();
            try
            {
                Logger.Instance.LogFilePath = path;
                Logger.Instance.Log(LogLevel.Error, "first");
                Logger.Instance.Log(LogLevel.Standard, new IOException("second"));
            }
            finally
            {
                Logger.Instance.LogFilePath = string.Empty;
            }

            string[] lines = File.ReadAllLines(path);
            File.Delete(path);
            Assert.EndsWith("[Error] first", lines[0]);
            // An exception is logged as its ToString, which starts with the type's full name and
            // then the message.
            Assert.Contains("[Standard] System.IO.IOException: second", lines[1]);
        }
    }
}
