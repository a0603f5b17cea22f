/*
 * Exercises the running server's folder, file, share and credential requests through the client,
 * against the temporary shares that TestServer sets up. Each request is a coroutine that Ask
 * drives to completion on the test thread, keeping whatever value the request passes to its
 * callback. Folders wraps the folder request with an optional account and password. The tests sort
 * names and paths before comparing them, so the order in which the server lists entries does not
 * matter.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading;
using Assets.Scripts.Framework;
using Renvetec.Api.Common;
using Renvetec.Api.Common.Errors;
using Renvetec.Api.Common.Results;
using Renvetec.Common;
using Xunit;

namespace Renvetec.Tests.Server
{
    public class ServerBrowsingTests
    {
        /// <summary>
        /// Encrypted once from the shared test password. The requests below send this form, and the
        /// credential checks pass it as the correct password.
        /// </summary>
        private static readonly string Crypted = PasswordCrypter.Encrypt(TestServer.Password);
        private static readonly string Movies = TestServer.Device + @"\Movies";

        /// <summary>
        /// Runs a client request synchronously. The lambda builds the coroutine from a new client
        /// aimed at TestServer.Address, which also starts the server on first use, and from a
        /// callback that stores the answer. MoveNext is pumped with a 1 ms sleep until the
        /// coroutine ends. If the callback never fires, default(T) is returned, such as null for a
        /// class result.
        /// </summary>
        private static T Ask<T>(Func<RenvetecClient, Action<T>, IEnumerator> request)
        {
            T result = default;
            IEnumerator coroutine = request(new RenvetecClient { ServerAddress = TestServer.Address }, answer => result = answer);
            while (coroutine.MoveNext())
            {
                Thread.Sleep(1);
            }
            return result;
        }

        private static FoldersResult Folders(string path, string user = null, string password = null)
        {
            // A null user and password ask without an account. The two nulls in the middle are
            // further request arguments left unset.
            return Ask<FoldersResult>((client, onResult) => client.GetFolderRequest(path, user, null, null, password, onResult));
        }

        [Fact]
        public void FoldersAreTheDevicesThenAShareListThenSubfolders()
        {
            // A null path lists the devices, and this machine must be among them.
            Assert.Contains(Environment.MachineName, Folders(null).Folders.Select(folder => folder.Name));

            FolderInfo[] device = Folders(TestServer.Device, TestServer.User, Crypted).Folders;
            // Browsing the device with the account lists exactly the two shares as SMB folders.
            // Backup$ exists on disk but must not appear among them.
            Assert.Equal(new[] { Movies, TestServer.Device + @"\Series" }, device.Where(folder => folder.FolderInfoType == FolderInfoType.SMB_FOLDER).Select(folder => folder.Path).OrderBy(path => path));
            // The same device listing also carries a drive entry whose path is "/".
            Assert.Contains(device, folder => folder.FolderInfoType == FolderInfoType.DRIVE && folder.Path == "/");

            // Inside a share no account is passed, and the Action subfolder is still listed.
            Assert.Contains(Movies + @"\Action", Folders(Movies).Folders.Select(folder => folder.Path));
        }

        [Fact]
        public void FilesOfAFolderHaveTheGivenExtensions()
        {
            // Only .mkv is requested, so notes.txt in the same folder must be left out. Each
            // file's Uri is its full share path.
            FilesResult files = Ask<FilesResult>((client, onResult) => client.GetFilesRequest(Movies, new[] { ".mkv" }, onResult));

            Assert.Equal(new[] { Movies + @"\Alien.mkv" }, files.Files.Select(file => file.Uri));
        }

        [Fact]
        public void SharedFoldersNeedTheAccountAndCredentialsAreTested()
        {
            SharedFoldersResult shares = Ask<SharedFoldersResult>((client, onResult) => client.GetSharedFolders(TestServer.Device, TestServer.User, Crypted, null, onResult));
            Assert.Equal(new[] { "Movies", "Series" }, shares.Folders.Select(folder => folder.Name).OrderBy(name => name));

            // A wrong password comes back as NeedLogin in the result's ErrorCode rather than as an
            // exception.
            SharedFoldersResult refused = Ask<SharedFoldersResult>((client, onResult) => client.GetSharedFolders(TestServer.Device, TestServer.User, PasswordCrypter.Encrypt("wrong"), null, onResult));
            Assert.Equal(ErrorCode.NeedLogin, refused.ErrorCode);

            // The credential request takes the device as a FolderInfo of type DEVICE, built from
            // the machine name and its UNC path.
            var device = FolderInfo.Create(Environment.MachineName, TestServer.Device, FolderInfoType.DEVICE, BrowseStorageMethod.None);
            Assert.True(Ask<TestCredentialResult>((client, onResult) => client.TestCredentialRequest(device, TestServer.User, Crypted, onResult)).IsValid);
            // An unknown user is refused even with the correct password.
            Assert.False(Ask<TestCredentialResult>((client, onResult) => client.TestCredentialRequest(device, "intruder", Crypted, onResult)).IsValid);
        }

        [Fact]
        public void APathThatDoesNotExistAnswersAnErrorCode()
        {
            // A missing folder under the device path and a missing folder under the local
            // SharesRoot both report PathNotFound.
            Assert.Equal(ErrorCode.PathNotFound, Folders(TestServer.Device + @"\Nothing").ErrorCode);
            Assert.Equal(ErrorCode.PathNotFound, Folders(Path.Combine(TestServer.SharesRoot, "Nothing")).ErrorCode);
        }
    }
}
