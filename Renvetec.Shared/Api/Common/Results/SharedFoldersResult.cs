/*
 * A device's disk shares; with NeedLogin, the shares found may still be listed.
 */
using Renvetec.Api.Common.Errors;

namespace Renvetec.Api.Common.Results
{
    public class SharedFoldersResult
    {
        public ErrorCode ErrorCode { get; set; }

        public FolderInfo[] Folders { get; set; }
    }
}
