/*
 * Checks the client scripts one by one: QuitOnEscape against held keys and the quitting event,
 * LoadingItem's live count and the loading indicator, BrowsingErrorMessage's pending list,
 * translations and display, and the path a ZappExFileResultComponent reports. The held keys, the
 * quitting event, Compteur and the pending errors are all static, so each test resets or restores
 * what it changes.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Assets.Assets.Scripts;
using FileResult = Assets.Scripts.Business.Results.FileResult;
using Assets.Scripts.Components;
using Assets.Scripts.Components.RenvetecExplorer;
using Assets.Scripts.Components.UI;
using Assets.Scripts.Helpers.BrowsingHelpers;
using Renvetec.Api.Common;
using Renvetec.Api.Common.Results;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Renvetec.Tests.Assets
{
    public class ClientScriptsTests
    {
        private readonly Text _notification = new Text();

        public ClientScriptsTests()
        {
            // Each test gets its own notification Text and starts with no pending error messages.
            new GameObject("Notifier").AddComponent<NotifierHelper>().NotificationText = _notification;
            BrowsingErrorMessage.ClearErrorMessages();
        }

        private string Display()
        {
            // Flushes the pending messages into the notification and returns what it then shows;
            // with nothing pending, the text stays as it was.
            BrowsingErrorMessage.DisplayAllErrorMessages();
            return _notification.text;
        }

        [Fact]
        public void EscapeHeldDuringAFrameQuitsThePlayer()
        {
            var player = new GameObject("Player");
            player.AddComponent<QuitOnEscape>();
            int quits = 0;
            Action onQuit = () => quits++;
            // The handler and the held key are removed in finally because both sit in static state
            // that outlasts this test.
            Application.quitting += onQuit;
            try
            {
                player.SendMessage("Update");
                Assert.Equal(0, quits);

                Input.HeldKeys.Add(KeyCode.Escape);
                player.SendMessage("Update");
                Assert.Equal(1, quits);
            }
            finally
            {
                Input.HeldKeys.Clear();
                Application.quitting -= onQuit;
            }
        }

        /// <summary>
        /// NoInlining keeps the item inside its own frame, so no reference to it stays in the test
        /// method and GC.Collect can reclaim it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void CreateDisposeAndDrop()
        {
            new LoadingItem().Dispose();
        }

        [Fact]
        public void EachLiveLoadingItemCountsOnceAndShowsTheIndicator()
        {
            var indicator = new GameObject("Indicator");
            new GameObject("Loading").AddComponent<LoadingSingleton>().LoadingIndicator = indicator;
            // Compteur is static, so the test compares against its value at the start. For a start
            // of n, it is n + 1 after creation and n after the first Dispose. The second Dispose
            // and the dropped, already disposed item must leave it at n even after finalizers have
            // run, and the indicator is then hidden.
            int before = LoadingItem.Compteur;

            var item = new LoadingItem();
            Assert.Equal(before + 1, LoadingItem.Compteur);
            Assert.True(indicator.activeSelf);

            item.Dispose();
            item.Dispose();
            CreateDisposeAndDrop();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.Equal(before, LoadingItem.Compteur);
            Assert.False(indicator.activeSelf);
        }

        [Fact]
        public void PendingErrorsShowTranslatedInOneErrorNoticeOnce()
        {
            // NeedLogin is queued twice and PathNotFound once as an int. The notice lists each
            // message once, in the order first queued, one per line, in red.
            BrowsingErrorMessage.PrepareErrorMessageIfNeeded(BrowsingError.NeedLogin);
            BrowsingErrorMessage.PrepareErrorMessageIfNeeded((int)BrowsingError.PathNotFound);
            BrowsingErrorMessage.PrepareErrorMessageIfNeeded(BrowsingError.NeedLogin);

            Assert.Equal("A user name and password are needed to open this device." + Environment.NewLine + "This folder could not be found.", Display());
            Assert.Equal(Color.red, _notification.color);

            // Display has emptied the pending list, so a second call leaves the text alone.
            _notification.text = "untouched";
            Assert.Equal("untouched", Display());
        }

        [Fact]
        public void ErrorsOutsideBrowsingErrorAndExceptionsGetTheirOwnTexts()
        {
            // A code outside BrowsingError shows its own number, and a string that is not a number
            // shows -1.
            BrowsingErrorMessage.PrepareErrorMessageIfNeeded(42);
            Assert.Equal("An unknown browsing error occurred (42)", Display());
            BrowsingErrorMessage.PrepareErrorMessageIfNeeded("not a number");
            Assert.Equal("An unknown browsing error occurred (-1)", Display());
            // An exception shows its own message with the surrounding line breaks trimmed, while a
            // BrowsingException shows the text for its error.
            BrowsingErrorMessage.PrepareErrorMessageIfNeeded((Exception)new Win32Exception(1326, "\r\nThe user name or password is incorrect.\r\n"));
            Assert.Equal("The user name or password is incorrect.", Display());
            BrowsingErrorMessage.PrepareErrorMessageIfNeeded(new BrowsingException(BrowsingError.PathNotFound));
            Assert.Equal("This folder could not be found.", Display());

            _notification.text = "untouched";
            // A null exception queues nothing, and a key with no translation comes back unchanged.
            BrowsingErrorMessage.PrepareErrorMessageIfNeeded((Exception)null);
            Assert.Equal("untouched", Display());
            Assert.Equal("No.Such.Key", LocalizationComponent.TranslateText("No.Such.Key"));
        }

        [Fact]
        public void ExplorerEntryReportsItsFileElseItsFolder()
        {
            var entry = new GameObject("Entry").AddComponent<ZappExFileResultComponent>();
            var folder = FolderInfo.Create("Movies", "/srv/Movies", FolderInfoType.FOLDER, BrowseStorageMethod.None);

            // The path is the file's Uri when a file is set, otherwise the folder's path,
            // otherwise null.
            entry.SetData(new ZappExFileResultData { Folder = folder, File = new FileResult { Uri = "/srv/Movies/Alien.mkv" }, FileSize = 700, Extension = ".mkv" });
            Assert.Equal("/srv/Movies/Alien.mkv", entry.ZappExFileResultPath);
            Assert.Equal(700, entry.FileSize);
            Assert.Equal(".mkv", entry.Extension);

            entry.SetData(new ZappExFileResultData { Folder = folder });
            Assert.Equal("/srv/Movies", entry.ZappExFileResultPath);

            entry.SetData(new ZappExFileResultData());
            Assert.Null(entry.ZappExFileResultPath);
        }
    }
}
