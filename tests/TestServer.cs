/*
 * Builds the folder tree and starts the server the first time Kernel is read. Lazy runs that setup
 * only once, however many tests read Kernel or Address.
 */
using System;
using System.IO;
using Ninject;
using Renvetec.BusinessLayer;
using Renvetec.BusinessLayer.Configuration;
using Renvetec.Server.WPF.Modules;

namespace Renvetec.Tests
{
    /// <summary>
    /// Starts the Renvetec Server once for the test run, as App does, on a free port, with the stand-in
    /// network over temporary shares: Movies (Action, .hidden, $Recycle, Alien.mkv, notes.txt), Series, Backup$.
    /// </summary>
    public static class TestServer
    {
        /// <summary>
        /// The only account written into the networking configuration. Tests encrypt Password
        /// before sending it.
        /// </summary>
        public const string User = "renvetec", Password = "secret";

        /// <summary>
        /// A new GUID on each run keeps folders left behind by earlier runs out of the shares.
        /// </summary>
        public static readonly string SharesRoot = Path.Combine(Path.GetTempPath(), "renvetec-shares-" + Guid.NewGuid());

        private static readonly Lazy<IKernel> LazyKernel = new Lazy<IKernel>(() =>
        {
            // Creating Movies/Action also creates the Movies folder above it.
            foreach (string folder in new[] { "Movies/Action", "Movies/.hidden", "Movies/$Recycle", "Series", "Backup$" })
            {
                Directory.CreateDirectory(Path.Combine(SharesRoot, folder));
            }
            File.WriteAllText(Path.Combine(SharesRoot, "Movies/Alien.mkv"), "video");
            File.WriteAllText(Path.Combine(SharesRoot, "Movies/notes.txt"), "text");
            // The networking configuration in the output folder points the shares at SharesRoot
            // and sets the account. It is written before the kernel is built and the service is
            // started.
            File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "WindowsNetworking.conf"), $"SharesRoot={SharesRoot}\nUser={User}\nPassword={Password}\n");

            // The port and services URL are set before StartService, so startup uses them. Reading
            // TestServices.Url here also starts the services.
            ConfigurationManager.Configuration.Port = TestServices.FreePort();
            ConfigurationManager.Configuration.ServicesUrl = TestServices.Url;
            RenvetecController.Instance.Kernel = new StandardKernel(new FrameworkModule(), new RenvetecModule());
            RenvetecController.Instance.StartService();
            return RenvetecController.Instance.Kernel;
        });

        public static IKernel Kernel => LazyKernel.Value;

        /// <summary>
        /// Reading Kernel first forces startup. The port is read on every call, so the address
        /// follows any later port change.
        /// </summary>
        public static string Address => Kernel == null ? null : "http://localhost:" + ConfigurationManager.Configuration.Port + "/";

        /// <summary>
        /// The UNC form of this machine's name, for example \\HOST.
        /// </summary>
        public static string Device => @"\\" + Environment.MachineName;
    }
}
