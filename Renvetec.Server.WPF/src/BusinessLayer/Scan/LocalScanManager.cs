/*
 * A class with no members that implements IScanManager.
 */
namespace Renvetec.BusinessLayer.Scan
{
    public class LocalScanManager : IScanManager
    {
    }
}
