// Stand-in for a ServiceStack console logger: writes each message on a line of the console.
namespace ServiceStack.Logging
{
    public class ConsoleLogger : ILog
    {
        public void Info(object message)
        {
            System.Console.WriteLine(message);
        }
    }
}
