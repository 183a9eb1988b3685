// Part of the suite's missing assembly LormeNix.Foundation.Logging: the logger the projects shell
// (part 182) asks for by LogManager.GetLogger(), written on log4net as the suite's core logging
// (part 118) is. Only the members called are here.
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace LormeNix.Foundation.Logging
{
    /// <summary>
    /// A logger: writes messages at their level to the log of the type that asked for it.
    /// </summary>
    public interface ILogger
    {
        void Warn(string message);
    }

    /// <summary>
    /// Hands out loggers named after the type of the method that asks for one.
    /// </summary>
    public static class LogManager
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ILogger GetLogger()
        {
            Type caller = new StackFrame(1, false).GetMethod()?.DeclaringType;
            return new Log4NetLogger(log4net.LogManager.GetLogger(caller ?? typeof(LogManager)));
        }

        private sealed class Log4NetLogger : ILogger
        {
            private readonly log4net.ILog _log;

            public Log4NetLogger(log4net.ILog log)
            {
                _log = log;
            }

            public void Warn(string message)
            {
                _log.Warn(message);
            }
        }
    }
}
