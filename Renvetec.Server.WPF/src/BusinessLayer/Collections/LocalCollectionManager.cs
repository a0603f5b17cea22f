/*
 * A class with no members that implements ICollectionManager.
 */
namespace Renvetec.BusinessLayer.Collections
{
    public class LocalCollectionManager : ICollectionManager
    {
    }
}
