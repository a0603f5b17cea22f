/*
 * Has one value, None, which every FolderInfo from WindowsBrowsingHelper carries.
 */
namespace Renvetec.Api.Common
{
    public enum BrowseStorageMethod
    {
        None
    }
}
