/*
 * Declares an interface with no members; LocalScanManager implements it.
 */
namespace Renvetec.BusinessLayer.Scan
{
    public interface IScanManager
    {
    }
}
