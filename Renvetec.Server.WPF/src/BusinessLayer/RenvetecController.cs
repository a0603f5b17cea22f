using Ninject;
using Renvetec.BusinessLayer.Api;
using Renvetec.BusinessLayer.Configuration;

namespace Renvetec.BusinessLayer
{
    public class RenvetecController
    {
        private static RenvetecController _instance;
        public static RenvetecController Instance => _instance ??= new RenvetecController();

        private IRenvetecAppHost _appHost;

        /// <summary>
        /// The kernel into which the start loaded the modules.
        /// </summary>
        public IKernel Kernel { get; set; }

        /// <summary>
        /// Starts the app host on the configured port, stopping the one already running.
        /// </summary>
        public void StartService()
        {
            StopService();
            _appHost = Kernel.Get<IRenvetecAppHost>();
            _appHost.Start(ConfigurationManager.Configuration.Port);
        }

        public void StopService()
        {
            _appHost?.Stop();
            _appHost = null;
        }
    }
}
