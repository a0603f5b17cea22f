using System.Windows;
using Ninject;
using Renvetec.BusinessLayer;
using Renvetec.Server.WPF.Modules;

namespace Renvetec.Server.WPF
{
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            RenvetecController.Instance.Kernel = new StandardKernel(new FrameworkModule(), new RenvetecModule());
            RenvetecController.Instance.StartService();

            // The window stays hidden, so its tray icon must be created by hand.
            new MainWindow().TaskBarIcon.ForceCreate();
        }
    }
}
