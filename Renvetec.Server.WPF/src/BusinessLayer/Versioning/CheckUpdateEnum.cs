/*
 * Outcomes of CheckVersion: CheckUpdates returns three of them, and Upgrade adds NotStarted,
 * Downloaded and UpgradeError.
 */
namespace Renvetec.BusinessLayer.Versioning
{
    public enum CheckUpdateEnum
    {
        NotStarted,
        NewVersionAvailable,
        NoNewVersion,
        CheckError,
        Downloaded,
        UpgradeError
    }
}
