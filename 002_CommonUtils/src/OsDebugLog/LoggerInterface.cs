/*
 * Defines log levels and a logger contract that takes either a message string or an exception at a
 * given level.
 */
using System;

namespace CommonUtils.OsDebugLog
{
    public enum LogLevel
    {
        None = 0,
        Standard,
        Verbose,
        Debug,
        Error
    }

    public interface LoggerInterface
    {
        void Log(LogLevel level, string msg);
        void Log(LogLevel level, Exception ex);
    }
}
