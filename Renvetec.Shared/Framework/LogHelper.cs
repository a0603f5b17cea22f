/*
 * Gives every caller the same ServiceStack ConsoleLogger instance.
 */
using ServiceStack.Logging;

namespace Renvetec.Framework
{
    public static class LogHelper
    {
        private static readonly ILog Logger = new ConsoleLogger();

        public static ILog GetLogger()
        {
            return Logger;
        }
    }
}
