/*
 * A class with no members that implements ICloudVideoIdToTitle.
 */
namespace Renvetec.BusinessLayer.Scrap
{
    public class LocalCloudVideoIdToTitle : Renvetec.Common.Cloud.ICloudVideoIdToTitle
    {
    }
}
