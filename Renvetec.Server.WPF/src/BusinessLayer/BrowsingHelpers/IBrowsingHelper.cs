/*
 * Declares the browsing operations: folders, files filtered by extension, a device's shares and a
 * credential check, each answering with a result that carries an ErrorCode.
 */
using Renvetec.Api.Common.Results;

namespace Renvetec.BusinessLayer.BrowsingHelpers
{
    public interface IBrowsingHelper
    {
        FoldersResult GetFolders(string path, string user, string cryptedPassword);

        FilesResult GetFiles(string path, string[] extensions);

        SharedFoldersResult GetSharedFolders(string path, string user, string cryptedPassword);

        TestCredentialResult TestCredential(string deviceName, string user, string cryptedPassword);
    }
}
