using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace Autodesk.Bim360.Logging
{
    /// <summary>
    /// Hands out loggers named after a type. They write through System.Diagnostics.Trace, so the
    /// application's trace listeners decide where the lines go.
    /// </summary>
    public static class LogManager
    {
        public static ILog GetLogger(Type type)
        {
            return new TraceLog(type.FullName);
        }

        /// <summary>
        /// Names the logger after the class whose code calls this method.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ILog GetCurrentClassLogger()
        {
            return GetLogger(new StackFrame(1, false).GetMethod().DeclaringType);
        }

        private sealed class TraceLog : ILog
        {
            private readonly string name;

            public TraceLog(string name)
            {
                this.name = name;
            }

            public void Debug(object message) => Write("DEBUG", message);

            public void DebugFormat(string format, params object[] args) => Write("DEBUG", string.Format(CultureInfo.InvariantCulture, format, args));

            public void Info(object message) => Write("INFO", message);

            public void Warn(object message) => Write("WARN", message);

            public void WarnFormat(string format, params object[] args) => Write("WARN", string.Format(CultureInfo.InvariantCulture, format, args));

            public void Error(object message) => Write("ERROR", message);

            public void Error(object message, Exception exception) => Write("ERROR", message + Environment.NewLine + exception);

            private void Write(string level, object message)
            {
                Trace.WriteLine(level + " " + name + " - " + message);
            }
        }
    }
}
