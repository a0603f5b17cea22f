/*
 * Holds the window's diagnostic state: the port to show and four check results for the view to
 * bind to. DiagnosticSequence resets the checks, runs them one after another off the UI thread,
 * and sets each result. It also sets the icon through MainWindow when one is set. Instance gives
 * one shared object.
 */
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Renvetec.BusinessLayer.Configuration;
using Renvetec.Framework;

namespace Renvetec.Server.WPF
{
    public class MainViewModel : INotifyPropertyChanged
    {
        private static MainViewModel _instance;
        public static MainViewModel Instance => _instance ??= new MainViewModel();

        private readonly IWebRequestHelper _webRequestHelper = new WebRequestHelper();
        /// <summary>
        /// The port starts from the settings, but setting PortNumber doesn't change them, and the
        /// checks use the configured port.
        /// </summary>
        private int _portNumber = ConfigurationManager.Configuration.Port;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When this is null, the icon updates are skipped and the checks still run.
        /// </summary>
        public IMainWindow MainWindow { get; set; }

        public int PortNumber
        {
            get => _portNumber;
            set
            {
                _portNumber = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PortNumber)));
            }
        }

        public StateViewModel TestServer { get; } = new StateViewModel();
        public StateViewModel TestFirewall { get; } = new StateViewModel();
        public StateViewModel TestNat { get; } = new StateViewModel();
        public StateViewModel TestCloud { get; } = new StateViewModel();

        /// <summary>
        /// Checks that the server's page answers on the port, that the online services reach the port
        /// through the firewall (a connection) and the NAT (the page), and that the online services answer.
        /// The icon is Def while the checks run, then Yep when all pass, else Nop.
        /// </summary>
        public async Task DiagnosticSequence()
        {
            StateViewModel[] tests = { TestServer, TestFirewall, TestNat, TestCloud };
            MainWindow?.SetIcon(StateViewModel.State.Def);
            foreach (StateViewModel test in tests)
            {
                test.Current = StateViewModel.State.Def;
            }

            int port = ConfigurationManager.Configuration.Port;
            string servicesUrl = ConfigurationManager.Configuration.ServicesUrl;
            // Get blocks, so each request runs on Task.Run; the checks still run one at a time.
            Pass(TestServer, await Task.Run(() => _webRequestHelper.Get("http://localhost:" + port + "/") != null));
            string answer = await Task.Run(() => _webRequestHelper.Get(servicesUrl + "reach?port=" + port));
            // A failed reach request leaves reach null, which fails both the firewall and NAT
            // checks. A missing field also fails its check.
            JObject reach = answer == null ? null : JObject.Parse(answer);
            Pass(TestFirewall, (bool?)reach?["Tcp"] == true);
            Pass(TestNat, (bool?)reach?["Http"] == true);
            // The cloud check only needs a successful answer from the services' root address.
            Pass(TestCloud, await Task.Run(() => _webRequestHelper.Get(servicesUrl) != null));

            MainWindow?.SetIcon(tests.All(test => test.Current == StateViewModel.State.Yep) ? StateViewModel.State.Yep : StateViewModel.State.Nop);
        }

        private static void Pass(StateViewModel test, bool passed)
        {
            test.Current = passed ? StateViewModel.State.Yep : StateViewModel.State.Nop;
        }
    }
}
