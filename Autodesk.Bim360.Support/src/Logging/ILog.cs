using System;

namespace Autodesk.Bim360.Logging
{
    /// <summary>
    /// A named logger; messages go out with their level and the logger's name.
    /// </summary>
    public interface ILog
    {
        void Debug(object message);

        void DebugFormat(string format, params object[] args);

        void Info(object message);

        void Warn(object message);

        void WarnFormat(string format, params object[] args);

        void Error(object message);

        void Error(object message, Exception exception);
    }
}
