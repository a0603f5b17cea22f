// Stand-in for ServiceStack's IService: the marker of a service class.
namespace ServiceStack
{
    public interface IService
    {
    }
}
