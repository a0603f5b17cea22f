/*
 * Checks the server host as a whole: its dependency bindings, the web service restart on a new
 * port, the diagnostic sequence, the update check and download, and text translation. The tests
 * share process-wide singletons, namely MainViewModel.Instance, RenvetecController.Instance and
 * ConfigurationManager.Configuration. For that reason, each test that changes the services URL
 * restores TestServices.Url in a finally block. Tests in this assembly also run one at a time, so
 * these changes cannot leak into a test running in parallel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Ninject;
using Renvetec.Api.Common;
using Renvetec.BusinessLayer;
using Renvetec.BusinessLayer.Configuration;
using Renvetec.BusinessLayer.Pictures;
using Renvetec.BusinessLayer.Scan;
using Renvetec.BusinessLayer.Tasks;
using Renvetec.BusinessLayer.Versioning;
using Renvetec.Framework;
using Renvetec.Server.Traduces;
using Renvetec.Server.WPF;
using Xunit;

namespace Renvetec.Tests.Server
{
    public class ServerTests
    {
        /// <summary>
        /// Get returns null when nothing answers at the address. The restart test relies on this to
        /// show that a port has closed.
        /// </summary>
        private readonly WebRequestHelper _web = new WebRequestHelper();

        /// <summary>
        /// Records every icon state the view model sets, in order, so a test can check the whole
        /// sequence of states without a real window.
        /// </summary>
        private class FakeWindow : IMainWindow
        {
            public readonly List<StateViewModel.State> Icons = new List<StateViewModel.State>();

            public void SetIcon(StateViewModel.State state)
            {
                Icons.Add(state);
            }
        }

        [Fact]
        public void EveryBindingResolvesAndTheManagersStaySingle()
        {
            IKernel kernel = TestServer.Kernel;

            // Resolves the service of every binding in every loaded module, so any binding whose
            // dependencies cannot be built fails here. The cast expects every module to be a
            // NinjectModule.
            foreach (var binding in kernel.GetModules().Cast<Ninject.Modules.NinjectModule>().SelectMany(module => module.Bindings))
            {
                Assert.NotNull(kernel.Get(binding.Service));
            }
            // Two resolutions returning the same instance show that these managers are bound as
            // singletons.
            Assert.Same(kernel.Get<ITaskManager>(), kernel.Get<ITaskManager>());
            Assert.Same(kernel.Get<IScanManager>(), kernel.Get<IScanManager>());
            Assert.IsType<ImageMagickPictureHelper>(kernel.Get<IPictureHelper>());
        }

        [Fact]
        public void TheServiceAnswersItsPageAndRestartsOnASavedNewPort()
        {
            // The old address is kept in a local because TestServer.Address is recomputed from the
            // configured port on every read.
            string oldAddress = TestServer.Address;
            Assert.Contains("Renvetec Server", _web.Get(oldAddress));

            // The new port goes into both the view model and the configuration before saving, and
            // StartService then moves the listener onto it.
            MainViewModel.Instance.PortNumber = TestServices.FreePort();
            ConfigurationManager.Configuration.Port = MainViewModel.Instance.PortNumber;
            ConfigurationManager.SaveConfiguration();
            RenvetecController.Instance.StartService();

            Assert.Contains("port " + MainViewModel.Instance.PortNumber, _web.Get(TestServer.Address));
            // A null answer from the old address shows that the previous listener was shut down
            // rather than left running alongside the new one.
            Assert.Null(_web.Get(oldAddress));
            Assert.Contains("\"Port\": " + MainViewModel.Instance.PortNumber, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "RenvetecServer.json")));

            // Once stopped, the address stops answering. The service is then started again so that
            // later tests find it running.
            RenvetecController.Instance.StopService();
            Assert.Null(_web.Get(TestServer.Address));
            RenvetecController.Instance.StartService();
        }

        [Fact]
        public async Task DiagnosticsPassWithTheOnlineServicesAndFailWithoutThem()
        {
            var window = new FakeWindow();
            MainViewModel viewModel = MainViewModel.Instance;
            viewModel.MainWindow = window;
            // Reading Kernel makes sure the server is up before the diagnostics run.
            _ = TestServer.Kernel;

            await viewModel.DiagnosticSequence();
            // A passing run sets the icon to Def and then to Yep, and all four checks read OK.
            Assert.Equal(new[] { StateViewModel.State.Def, StateViewModel.State.Yep }, window.Icons);
            Assert.Equal(new[] { "OK", "OK", "OK", "OK" }, new[] { viewModel.TestServer, viewModel.TestFirewall, viewModel.TestNat, viewModel.TestCloud }.Select(test => test.Text));

            // A freshly found free port has nothing listening on it, so the services become
            // unreachable. The finally block restores the URL even if the sequence throws.
            ConfigurationManager.Configuration.ServicesUrl = "http://localhost:" + TestServices.FreePort() + "/";
            try
            {
                await viewModel.DiagnosticSequence();
            }
            finally
            {
                ConfigurationManager.Configuration.ServicesUrl = TestServices.Url;
            }
            // Without the services, the icon ends at Nop and the cloud check fails, while the
            // local server check still passes.
            Assert.Equal(StateViewModel.State.Nop, window.Icons.Last());
            Assert.Equal(StateViewModel.State.Yep, viewModel.TestServer.Current);
            Assert.Equal(StateViewModel.State.Nop, viewModel.TestCloud.Current);
        }

        /// <summary>
        /// Points the configuration at the given services URL, then runs a stable-channel check
        /// followed by an upgrade on the same CheckVersion object. It returns both outcomes
        /// together with that object, so the test can inspect its Version and Uri. The URL is
        /// restored afterwards.
        /// </summary>
        private static async Task<(CheckUpdateEnum Check, CheckUpdateEnum Upgrade, CheckVersion Version)> CheckAndUpgrade(string servicesUrl)
        {
            ConfigurationManager.Configuration.ServicesUrl = servicesUrl;
            try
            {
                var check = new CheckVersion();
                // Tuple elements are evaluated left to right, so CheckUpdates runs before Upgrade.
                return (check.CheckUpdates(VersionChannel.Stable), await check.Upgrade(VersionChannel.Stable), check);
            }
            finally
            {
                ConfigurationManager.Configuration.ServicesUrl = TestServices.Url;
            }
        }

        private static string ServicesWithVersion(string version)
        {
            // Writes a services file with a single stable entry into a new, uniquely named temp
            // folder, then starts a separate services instance on it and returns that instance's
            // URL.
            string data = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName, "services.json");
            File.WriteAllText(data, "{ \"versions\": { \"Stable\": { \"Version\": \"" + version + "\", \"Installer\": \"missing.exe\" } } }");
            return TestServices.Start(data);
        }

        [Fact]
        public async Task ANewerVersionIsDownloadedIntoTheTempFolder()
        {
            // The default services file offers version 2.0.0.
            var newer = await CheckAndUpgrade(TestServices.Url);

            Assert.Equal(CheckUpdateEnum.NewVersionAvailable, newer.Check);
            Assert.Equal("2.0.0", newer.Version.Version);
            Assert.Equal(CheckUpdateEnum.Downloaded, newer.Upgrade);
            // GetTempPath ends with a separator, so one is appended to the directory name before
            // comparing.
            Assert.Equal(Path.GetTempPath(), Path.GetDirectoryName(newer.Version.Uri) + Path.DirectorySeparatorChar);
            Assert.StartsWith("Placeholder", File.ReadAllText(newer.Version.Uri));
        }

        [Fact]
        public async Task AnEqualUnreachableOrUndownloadableVersionIsNotInstalled()
        {
            var equal = await CheckAndUpgrade(ServicesWithVersion("1.0.0"));
            // Version 1.0.0 counts as no newer than the running server, so no upgrade is started.
            Assert.Equal((CheckUpdateEnum.NoNewVersion, CheckUpdateEnum.NotStarted), (equal.Check, equal.Upgrade));

            // An unreachable services URL gives CheckError, and no upgrade is started.
            var unreachable = await CheckAndUpgrade("http://localhost:" + TestServices.FreePort() + "/");
            Assert.Equal((CheckUpdateEnum.CheckError, CheckUpdateEnum.NotStarted), (unreachable.Check, unreachable.Upgrade));

            // Version 3.0.0 is newer, but its installer cannot be fetched, which gives
            // UpgradeError.
            var missing = await CheckAndUpgrade(ServicesWithVersion("3.0.0"));
            Assert.Equal((CheckUpdateEnum.NewVersionAvailable, CheckUpdateEnum.UpgradeError), (missing.Check, missing.Upgrade));
        }

        [Fact]
        public void TextsAreTranslatedAndAnUnknownKeyComesBackAsItself()
        {
            // The translated template has two placeholders, filled here with the server name and
            // the version number.
            Assert.Equal("A new release of Renvetec Server is available: 2.0.0. Download and install it now?",
                         string.Format(LocalizationComponent.TranslateText("Release.NewReleaseAvailable"), "Renvetec Server", "2.0.0"));
            Assert.Equal("No.Such.Key", LocalizationComponent.TranslateText("No.Such.Key"));
        }
    }
}
