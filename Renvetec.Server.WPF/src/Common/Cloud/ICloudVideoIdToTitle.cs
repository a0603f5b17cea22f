/*
 * Declares an interface with no members; LocalCloudVideoIdToTitle implements it.
 */
namespace Renvetec.Common.Cloud
{
    public interface ICloudVideoIdToTitle
    {
    }
}
