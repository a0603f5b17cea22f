using System;
using System.Collections.Generic;

namespace Renvetec.Framework
{
    public static class LogFormater
    {
        /// <summary>
        /// Writes the lines, with the user and the collection they concern, as one entry of the program's log.
        /// </summary>
        public static void LogMessage(LogType logType, string userId, string collection, Exception exception, List<string> messages)
        {
            string text = string.Format("[{0}] user {1}, collection {2}: {3}", logType, userId, collection, string.Join(Environment.NewLine, messages));
            LogHelper.GetLogger().Info(exception == null ? text : text + Environment.NewLine + exception);
        }
    }
}
