/*
 * A class with no members that implements IPictureHelper.
 */
namespace Renvetec.BusinessLayer.Pictures
{
    public class WindowsPictureHelper : IPictureHelper
    {
    }
}
