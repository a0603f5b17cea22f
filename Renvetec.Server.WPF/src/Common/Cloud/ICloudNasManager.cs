/*
 * Declares an interface with no members; LocalNasManager implements it.
 */
namespace Renvetec.Common.Cloud
{
    public interface ICloudNasManager
    {
    }
}
