/*
 * A class with no members that implements IPictureManager.
 */
namespace Renvetec.BusinessLayer.Pictures
{
    public class LocalPictureManager : IPictureManager
    {
    }
}
