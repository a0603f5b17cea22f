// Stand-in for ServiceStack's ILog: the one logging call the own code makes.
namespace ServiceStack.Logging
{
    public interface ILog
    {
        void Info(object message);
    }
}
