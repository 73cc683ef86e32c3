using System;
using System.IO;
using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace ErrorLogger
{
    /// <summary>
    /// The program's error log. Program.Main hands in its log4net logger; everything goes through it
    /// into DXLog-debug.log beside the program (the file the crash dialog names), unless the host has
    /// already set log4net up itself.
    /// </summary>
    public static class ErrorLog
    {
        private static ILog _log;

        public static void Initialize(ILog log)
        {
            _log = log;
            if (!log.Logger.Repository.Configured)
            {
                PatternLayout layout = new PatternLayout("%date [%thread] %-5level %logger - %message%newline");
                layout.ActivateOptions();
                FileAppender appender = new FileAppender
                {
                    File = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DXLog-debug.log"),
                    AppendToFile = true,
                    Layout = layout,
                    LockingModel = new FileAppender.MinimalLock()
                };
                appender.ActivateOptions();
                Hierarchy hierarchy = (Hierarchy)log.Logger.Repository;
                hierarchy.Root.AddAppender(appender);
                hierarchy.Configured = true;
            }
        }

        public static void Info(string message)
        {
            _log?.Info(message);
        }

        public static void Warn(string message)
        {
            _log?.Warn(message);
        }

        public static void Warn(string message, Exception ex)
        {
            _log?.Warn(message, ex);
        }

        public static void Error(string message, Exception ex)
        {
            _log?.Error(message, ex);
        }

        public static void Fatal(string message, Exception ex)
        {
            _log?.Fatal(message, ex);
        }
    }
}
