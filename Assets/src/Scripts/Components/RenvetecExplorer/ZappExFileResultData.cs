using Renvetec.Api.Common.Results;

namespace Assets.Scripts.Components.RenvetecExplorer
{
    /// <summary>
    /// What the explorer knows of one entry: a folder or a file.
    /// </summary>
    public class ZappExFileResultData
    {
        public long FileSize { get; set; }

        public string Extension { get; set; }

        public RenvetecExplorerButtonTypes ButtonType { get; set; }

        public FolderInfo Folder { get; set; }

        public global::Assets.Scripts.Business.Results.FileResult File { get; set; }
    }
}
