// The host's part of Unity for the client's scripts: creates GameObjects with their components, calls
// Awake, Start and Update as the engine would, runs their coroutines and prints what they report.
// "pc <folder> [<user> <password>]" browses this PC and its network; "server <folder> [<user> <password>]"
// starts the Renvetec Server as its start does and browses through it at the client's server address.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Assets.Scripts;
using Assets.Scripts.Business;
using Assets.Scripts.Components;
using Assets.Scripts.Components.RenvetecExplorer;
using Assets.Scripts.Components.UI;
using Assets.Scripts.Framework;
using Assets.Scripts.Helpers.BrowsingHelpers;
using Ninject;
using Renvetec.Api.Common;
using Renvetec.Api.Common.Results;
using Renvetec.BusinessLayer;
using Renvetec.Server.WPF.Modules;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Example
{
    /// <summary>
    /// Runs the example from Main: the loading and notice components first, then an explorer entry,
    /// then browsing if arguments ask for it, and last a frame loop that ends when the player
    /// quits.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// NotifierHelper writes into this Text, so Main can read back the message and, from its
        /// colour, whether it was shown as an error.
        /// </summary>
        private static readonly Text Notice = new Text();

        public static void Main(string[] args)
        {
            var ui = new GameObject("UI");
            // Show writes through the instance that Awake stores, so this component must exist
            // before any notice is displayed.
            ui.AddComponent<NotifierHelper>().NotificationText = Notice;
            LoadingSingleton loading = ui.AddComponent<LoadingSingleton>();
            // Refresh switches this object on or off, so it has to be set before any LoadingItem
            // is created.
            loading.LoadingIndicator = new GameObject("LoadingIndicator");

            // The count and the indicator are printed once while the item is alive and once after
            // it is disposed, to show both states.
            using (new LoadingItem())
            {
                Console.WriteLine("Loading items: " + LoadingItem.Compteur + ", indicator shown: " + loading.LoadingIndicator.activeSelf);
            }
            Console.WriteLine("Loading items: " + LoadingItem.Compteur + ", indicator shown: " + loading.LoadingIndicator.activeSelf);

            BrowsingErrorMessage.PrepareErrorMessageIfNeeded(BrowsingError.NeedLogin);
            // 42 is passed as a plain number and is not one of BrowsingError's values, 1 and 2.
            BrowsingErrorMessage.PrepareErrorMessageIfNeeded(42);
            BrowsingErrorMessage.DisplayAllErrorMessages();
            // Show sets red only for NotificationType.Error and white otherwise, so the colour
            // tells which kind of notice came last.
            Console.WriteLine("Notice (" + (Notice.color.Equals(Color.red) ? "error" : "information") + "):" + Environment.NewLine + Notice.text);

            var entry = new GameObject("Entry").AddComponent<ZappExFileResultComponent>();
            entry.SetData(new ZappExFileResultData { Folder = FolderInfo.Create("Movies", "/srv/Movies", FolderInfoType.FOLDER, BrowseStorageMethod.None) });
            Console.WriteLine("Explorer entry: " + entry.ZappExFileResultPath);

            // Browsing needs a mode and a folder; user and password are used only when both are
            // given, so "pc D:\Videos user" browses without an account. Any mode word other than
            // "server" gives PC browsing. The password is turned into the crypted form that
            // TestCredential and NetworkShareAccesser take.
            if (args.Length > 1)
            {
                Browse(args[0] == "server", args[1], args.Length > 3 ? args[2] : null, args.Length > 3 ? PasswordCrypter.Encrypt(args[3]) : null);
            }

            var player = new GameObject("Player");
            player.AddComponent<QuitOnEscape>();
            bool running = true;
            // The loop has no other exit, so the frame printed after it is the one during whose
            // Update quitting was raised.
            Application.quitting += () => running = false;
            int frame = 0;
            while (running)
            {
                // frame is incremented before the test, so the first pass is frame 1 and Escape is
                // already held when the third Update is sent.
                if (++frame == 3)
                {
                    Input.HeldKeys.Add(KeyCode.Escape);
                }
                player.SendMessage("Update");
            }
            Console.WriteLine("Escape held from frame 3: the player quit at frame " + frame);
        }

        private static void Browse(bool serverMode, string folder, string user, string cryptedPassword)
        {
            if (serverMode)
            {
                RenvetecController.Instance.Kernel = new StandardKernel(new FrameworkModule(), new RenvetecModule());
                RenvetecController.Instance.StartService();
                // The helpers' RenvetecClient reads this same configured address, so the printed
                // address is where server-mode requests go.
                Console.WriteLine("Renvetec Server started; browsing through " + RenvetecBusiness.Instance.Configuration.ServerAddress);
            }

            var browsing = new GameObject("Browsing");
            // The cast gives both branches of the conditional a common type.
            AbstractBrowsingHelper helper = serverMode ? browsing.AddComponent<ServerBrowsingHelper>() : (AbstractBrowsingHelper)browsing.AddComponent<PCBrowsingHelper>();
            // Start is sent before any coroutine so the helper is set up first. Only PC mode
            // prints the notice that Start may leave.
            browsing.SendMessage("Start");
            if (serverMode == false)
            {
                Console.WriteLine("Notice: " + Notice.text);
            }

            // The device is this machine in its UNC form, e.g. "\\NAME".
            var device = FolderInfo.Create(Environment.MachineName, @"\\" + Environment.MachineName, FolderInfoType.DEVICE, BrowseStorageMethod.None);
            // One entry whose name and path are both the argument; GetFolderFromCurrentPath would
            // take the path of this last entry.
            var path = new List<FolderInfo> { FolderInfo.Create(folder, folder, FolderInfoType.FOLDER, BrowseStorageMethod.None) };
            // A null result prints the title alone, since Print replaces null folders with an
            // empty array.
            helper.StartCoroutine(helper.GetDevices(result => Print("Devices", result?.Folders)));
            if (user != null)
            {
                helper.StartCoroutine(helper.TestCredential(device, user, cryptedPassword, valid => Console.WriteLine("Credentials of " + user + " accepted: " + valid)));
            }
            // result?.ErrorCode prints as empty text when no result comes back.
            helper.StartCoroutine(helper.GetFolders(new List<FolderInfo> { device }, result => Print("Shares and drives of " + device.Name + " (" + result?.ErrorCode + ")", result?.Folders)));
            helper.StartCoroutine(helper.GetFolders(path, result => Print("Folders of " + folder, result?.Folders)));
            helper.StartCoroutine(helper.GetFiles(path, ScanConst.VideoExtension.ToArray(), result =>
                                      Console.WriteLine("Videos of " + folder + ":" + string.Concat(result.Files.Select(file => Environment.NewLine + "  " + file.Uri)))));
        }

        private static void Print(string title, FolderInfo[] folders)
        {
            // Each folder goes on its own indented line as type then path, e.g. "Devices:" then "
            // DEVICE \\NAS".
            Console.WriteLine(title + ":" + string.Concat((folders ?? new FolderInfo[0]).Select(folder => Environment.NewLine + "  " + folder.FolderInfoType + " " + folder.Path)));
        }
    }
}
