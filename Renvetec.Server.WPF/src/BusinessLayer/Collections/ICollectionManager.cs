/*
 * Declares an interface with no members; LocalCollectionManager implements it.
 */
namespace Renvetec.BusinessLayer.Collections
{
    public interface ICollectionManager
    {
    }
}
