/*
 * Entry kinds; WindowsBrowsingHelper creates DEVICE, SMB_FOLDER, DRIVE and FOLDER entries.
 */
namespace Renvetec.Api.Common
{
    public enum FolderInfoType
    {
        DEVICE,
        SHARE_DEVICE,
        SHARE_DRIVE,
        SMB_FOLDER,
        DRIVE,
        FOLDER
    }
}
