/*
 * Exercises the PC and server browsing helpers end to end. Each test builds a helper on a new
 * GameObject, drives one of its coroutine methods through Run and checks the FoldersResult,
 * FilesResult or bool that its callback delivered. The constructor ties a NotifierHelper to a
 * local Text and resets the shared RenvetecBusiness configuration to the test server address and a
 * credential for this machine. xUnit builds a new instance for each test, so every test starts
 * from that state. Error texts reach the Text only through BrowsingErrorMessage, which holds
 * pending messages until they are displayed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Business;
using Assets.Scripts.Components;
using Assets.Scripts.Components.FolderMobile;
using Assets.Scripts.Framework;
using Assets.Scripts.Helpers.BrowsingHelpers;
using Renvetec.Api.Common;
using Renvetec.Api.Common.Errors;
using Renvetec.Api.Common.Results;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Renvetec.Tests.Assets
{
    public class BrowsingHelpersTests
    {
        private static readonly string Crypted = PasswordCrypter.Encrypt(TestServer.Password);
        /// <summary>
        /// The device entry for this machine, with TestServer.Device as its path; most browsing
        /// paths below start from it.
        /// </summary>
        private static readonly FolderInfo Device = FolderInfo.Create(Environment.MachineName, TestServer.Device, FolderInfoType.DEVICE, BrowseStorageMethod.None);
        private readonly Text _notification = new Text();

        public BrowsingHelpersTests()
        {
            new GameObject("Notifier").AddComponent<NotifierHelper>().NotificationText = _notification;
            RenvetecBusiness.Instance.Configuration.ServerAddress = TestServer.Address;
            // Keyed by machine name; the shares test expects its SharedFolder "Extra" among the
            // device's SMB folders, though not among the shares listed under the share drives.
            RenvetecBusiness.Instance.Configuration.Credentials = new Dictionary<string, Credential> { [Environment.MachineName] = new Credential { SharedFolder = "Extra" } };
        }

        /// <summary>
        /// AddComponent runs Awake and SendMessage then runs Start, so the helper is set up as it
        /// would be on a scene object before any test calls it.
        /// </summary>
        private static T Helper<T>() where T : AbstractBrowsingHelper, new()
        {
            var gameObject = new GameObject("Browsing");
            T helper = gameObject.AddComponent<T>();
            gameObject.SendMessage("Start");
            return helper;
        }

        /// <summary>
        /// StartCoroutine runs the enumerator through before it returns, nested enumerators
        /// included, so the callback has already stored its answer when result is read. If the
        /// coroutine never calls back, default comes out, which is the null or false that the
        /// no-answer test expects.
        /// </summary>
        private static TResult Run<TResult>(AbstractBrowsingHelper helper, Func<Action<TResult>, IEnumerator> coroutine)
        {
            TResult result = default;
            helper.StartCoroutine(coroutine(answer => result = answer));
            return result;
        }

        private static FolderInfo Folder(string path, FolderInfoType type)
        {
            return FolderInfo.Create(Path.GetFileName(path), path, type, BrowseStorageMethod.None);
        }

        private static FoldersResult Folders(AbstractBrowsingHelper helper, params FolderInfo[] path)
        {
            // The params array is the browsing path from the top down, for example Device and then
            // one of its shares.
            return Run<FoldersResult>(helper, onResult => helper.GetFolders(path.ToList(), onResult));
        }

        [Fact]
        public void PcBrowsesItsDrivesFoldersAndFiles()
        {
            var pc = Helper<PCBrowsingHelper>();
            // Start has already posted this searching notice.
            Assert.Equal("Looking for the computers of your network...", _notification.text);

            FolderInfo[] entries = Run<FoldersResult>(pc, pc.GetLocalDevices).Folders;
            // Local entries come as a drive entry and then a device entry, so entries[1] is the
            // device whose folders include the root path "/" as a drive.
            Assert.Equal(new[] { FolderInfoType.SHARE_DRIVE, FolderInfoType.SHARE_DEVICE }, entries.Select(entry => entry.FolderInfoType));
            Assert.Contains(Folders(pc, entries[1]).Folders, drive => drive.Path == "/" && drive.FolderInfoType == FolderInfoType.DRIVE);

            FolderInfo movies = Folder(Path.Combine(TestServer.SharesRoot, "Movies"), FolderInfoType.FOLDER);
            Assert.Equal(new[] { "Action" }, Folders(pc, movies).Folders.Select(folder => folder.Name));
            // Only files with the given extension come back, and the check keeps only the file
            // name of each Uri.
            Assert.Equal(new[] { "Alien.mkv" }, Run<FilesResult>(pc, onResult => pc.GetFiles(new List<FolderInfo> { movies }, new[] { ".mkv" }, onResult)).Files.Select(file => Path.GetFileName(file.Uri)));
        }

        [Fact]
        public void PcListsThisMachineOnceAmongTheNetworkDevices()
        {
            var pc = Helper<PCBrowsingHelper>();

            Assert.Equal(new[] { Environment.MachineName }, Run<FoldersResult>(pc, pc.GetDevices).Folders.Select(device => device.Name));
        }

        [Fact]
        public void PcBrowsesADevicesSharesUnderItsCredentials()
        {
            var pc = Helper<PCBrowsingHelper>();
            Assert.True(Run<bool>(pc, onResult => pc.TestCredential(Device, TestServer.User, Crypted, onResult)));

            FolderInfo[] shares = Folders(pc, Device).Folders;
            Assert.Equal(new[] { "Extra", "Movies", "Series" }, shares.Where(share => share.FolderInfoType == FolderInfoType.SMB_FOLDER).Select(share => share.Name).OrderBy(name => name));
            Assert.Contains(shares, drive => drive.FolderInfoType == FolderInfoType.DRIVE);
            // A subfolder of a share is joined with a forward slash after the backslashed share,
            // giving a path such as <device>\Movies/Action.
            Assert.Equal(new[] { TestServer.Device + @"\Movies/Action" }, Folders(pc, Device, Folder(TestServer.Device + @"\Movies", FolderInfoType.SMB_FOLDER)).Folders.Select(folder => folder.Path));
            // Browsing the share-drives root lists the Movies and Series shares; they are sorted
            // here because their order is not part of the check.
            Assert.Equal(new[] { "Movies", "Series" }, Folders(pc, Folder(FolderSelectComponent.RenvetecShareDrives, FolderInfoType.SHARE_DRIVE)).Folders.Select(share => share.Name).OrderBy(name => name));

            // A share that does not exist gives a null result, while the refused login below gives
            // a result that carries NeedLogin and no folders.
            Assert.Null(Folders(pc, Device, Folder(TestServer.Device + @"\Nothing", FolderInfoType.SMB_FOLDER)));
            // This is set last because it changes the password that later calls on this helper
            // use.
            pc.CryptedPassword = PasswordCrypter.Encrypt("wrong");
            FoldersResult refused = Folders(pc, Device);
            Assert.Equal(ErrorCode.NeedLogin, refused.ErrorCode);
            Assert.Null(refused.Folders);
        }

        [Fact]
        public void PcRefusesAnotherAccountWithItsWindowsMessage()
        {
            var pc = Helper<PCBrowsingHelper>();
            // Pending messages are static, so messages left by other tests are cleared first.
            BrowsingErrorMessage.ClearErrorMessages();

            Assert.False(Run<bool>(pc, onResult => pc.TestCredential(Device, "intruder", Crypted, onResult)));
            BrowsingErrorMessage.DisplayAllErrorMessages();
            // The notice shows the same text that Win32Exception gives for code 1326.
            Assert.Equal(new Win32Exception(1326).Message, _notification.text);
        }

        [Fact]
        public void PcNamesItsMachineAndPlayers()
        {
            var pc = Helper<PCBrowsingHelper>();
            bool reload = false;

            Assert.Equal(Environment.MachineName, pc.GetNetbiosName());
            // The root path is expected to have no label, and the player share name is matched
            // with its case.
            Assert.Null(pc.GetLabelIfAny("/", ref reload));
            Assert.True(pc.IsPlayerSharedFolderAvailable("Renvetec Player Neo"));
            Assert.False(pc.IsPlayerSharedFolderAvailable("renvetec player neo"));
            Assert.NotNull(PCBrowsingHelper.GetHostName("127.0.0.1"));
            // The reserved .invalid top-level name never resolves, so null here means a failed
            // lookup.
            Assert.Null(PCBrowsingHelper.GetHostName("no-such-host.invalid"));
        }

        private static FolderInfo[] SmbShares(ServerBrowsingHelper server, string cryptedPassword)
        {
            // GetSmbShares is private, so it is found by reflection and called with the device,
            // user, crypted password, a null fourth argument and the callback.
            MethodInfo getSmbShares = typeof(ServerBrowsingHelper).GetMethod("GetSmbShares", BindingFlags.Instance | BindingFlags.NonPublic);
            return Run<FolderInfo[]>(server, onResult => (IEnumerator)getSmbShares.Invoke(server, new object[] { TestServer.Device, TestServer.User, cryptedPassword, null, onResult }));
        }

        [Fact]
        public void ServerModeBrowsesThroughTheServer()
        {
            var server = Helper<ServerBrowsingHelper>();

            Assert.Contains(Environment.MachineName, Run<FoldersResult>(server, server.GetDevices).Folders.Select(device => device.Name));
            Assert.Contains(Folders(server, Device).Folders, share => share.Name == "Movies");
            // No extension list is passed here; the Uris use backslashes, so the last backslash
            // part is the file name.
            Assert.Equal(new[] { "Alien.mkv" }, Run<FilesResult>(server, onResult => server.GetFiles(new List<FolderInfo> { Device, Folder(TestServer.Device + @"\Movies", FolderInfoType.SMB_FOLDER) }, null, onResult)).Files.Select(file => file.Uri.Split('\\').Last()));
            Assert.Equal(new[] { "Movies", "Series" }, SmbShares(server, Crypted).Select(share => share.Name).OrderBy(name => name));
            Assert.Null(SmbShares(server, PasswordCrypter.Encrypt("wrong")));
            Assert.True(Run<bool>(server, onResult => server.TestCredential(Device, TestServer.User, Crypted, onResult)));
            Assert.False(Run<bool>(server, onResult => server.TestCredential(Device, "intruder", Crypted, onResult)));
            // Browsing still reports NoError after the refused credential check above.
            Assert.Equal(ErrorCode.NoError, Folders(server, Device).ErrorCode);
        }

        [Fact]
        public void ServerModeWithoutAnAnswerGivesNullOrFalse()
        {
            // This overrides the address the constructor set, and the next test's constructor sets
            // it back. Nothing is expected to answer on this free port, so Run returns its
            // defaults.
            RenvetecBusiness.Instance.Configuration.ServerAddress = "http://localhost:" + TestServices.FreePort() + "/";
            var server = Helper<ServerBrowsingHelper>();

            Assert.Null(Run<FoldersResult>(server, server.GetDevices));
            Assert.False(Run<bool>(server, onResult => server.TestCredential(Device, TestServer.User, Crypted, onResult)));
        }
    }
}
