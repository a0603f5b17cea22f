/*
 * Declares an interface with no members; LocalPictureManager implements it.
 */
namespace Renvetec.BusinessLayer.Pictures
{
    public interface IPictureManager
    {
    }
}
