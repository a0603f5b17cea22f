/*
 * Describes one browsing entry: its display name, full path, kind, access method and an optional
 * workgroup. Create sets all five fields, and workgroup is null when left out;
 * WindowsBrowsingHelper never passes one.
 */
namespace Renvetec.Api.Common.Results
{
    public class FolderInfo
    {
        public string Name { get; set; }

        public string Path { get; set; }

        public string Workgroup { get; set; }

        public FolderInfoType FolderInfoType { get; set; }

        public BrowseStorageMethod BrowseStorageMethod { get; set; }

        public static FolderInfo Create(string name, string path, FolderInfoType folderInfoType, BrowseStorageMethod browseStorageMethod, string workgroup = null)
        {
            return new FolderInfo
                   {
                       Name = name,
                       Path = path,
                       FolderInfoType = folderInfoType,
                       BrowseStorageMethod = browseStorageMethod,
                       Workgroup = workgroup
                   };
        }
    }
}
