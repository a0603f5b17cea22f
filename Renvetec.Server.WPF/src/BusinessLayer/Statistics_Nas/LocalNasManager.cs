/*
 * A class with no members that implements ICloudNasManager.
 */
namespace Renvetec.BusinessLayer.Statistics_Nas
{
    public class LocalNasManager : Renvetec.Common.Cloud.ICloudNasManager
    {
    }
}
