/*
 * Declares an interface with no members; ImageMagickPictureHelper and WindowsPictureHelper
 * implement it.
 */
namespace Renvetec.BusinessLayer.Pictures
{
    public interface IPictureHelper
    {
    }
}
