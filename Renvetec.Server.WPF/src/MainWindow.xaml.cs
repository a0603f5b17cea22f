/*
 * Code-behind for a window that starts hidden and mostly acts through its taskbar icon. It binds
 * to the MainViewModel singleton and hands that view model a reference back to itself. Its labels
 * are swapped for translations when it is constructed. Closing only hides the window unless Exit
 * set _close, and Exit stops the service first. The port button saves the new port, starts the
 * service and reruns diagnostics. The version menu can run an upgrade and then shut the
 * application down.
 */
using System;
using System.Windows;
using Renvetec.BusinessLayer.Configuration;
using System.ComponentModel;
using Renvetec.BusinessLayer;
using System.Windows.Controls;
using Renvetec.BusinessLayer.Versioning;
using System.Diagnostics;
using Renvetec.Api.Common;
using Renvetec.Server.Traduces;

namespace Renvetec.Server.WPF
{
    public partial class MainWindow : Window,IMainWindow
    {
        /// <summary>
        /// Set only by CloseClick, so MainWindow_OnClosing lets that close go through; any other
        /// close request just hides the window.
        /// </summary>
        private bool _close;

        public MainWindow()
        {
            InitializeComponent();

            DataContext = MainViewModel.Instance;
            // Gives the shared view model a reference back to this window.
            MainViewModel.Instance.MainWindow = this;

            // Starts hidden, which matches MainWindow_OnClosing hiding the window instead of
            // closing it.
            this.Visibility = Visibility.Hidden;

            // Each XAML text is a translation key that is replaced in place; Header and Content
            // are objects, so ToString yields the key.
            this.Title = LocalizationComponent.TranslateText(this.Title);
            this.Configure.Header = LocalizationComponent.TranslateText(this.Configure.Header.ToString());
            this.Exit.Header = LocalizationComponent.TranslateText(this.Exit.Header.ToString());
            this.Versioning.Header = LocalizationComponent.TranslateText(this.Versioning.Header.ToString());
            
            this.ChangePort.Text = LocalizationComponent.TranslateText(this.ChangePort.Text);
            this.SetPort.Content = LocalizationComponent.TranslateText(this.SetPort.Content.ToString());

            this.TestServerHeader.Text = LocalizationComponent.TranslateText(this.TestServerHeader.Text);
            this.TestFirewallHeader.Text = LocalizationComponent.TranslateText(this.TestFirewallHeader.Text);
            this.TestNatHeader.Text = LocalizationComponent.TranslateText(this.TestNatHeader.Text);
            this.TestCloudHeader.Text = LocalizationComponent.TranslateText(this.TestCloudHeader.Text);
       
            
            
            this.GoDiagnostic.Content = LocalizationComponent.TranslateText(this.GoDiagnostic.Content.ToString());
        }

        private void CloseClick(object sender, RoutedEventArgs e)
        {
            // The service is stopped and the taskbar icon hidden before the window actually
            // closes.
            RenvetecController.Instance.StopService();
            TaskBarIcon.Visibility = Visibility.Collapsed;
            // Must be set before Close, or MainWindow_OnClosing would cancel the close.
            this._close = true;
            Close();
        }

        private void ShowMeClick(object sender, RoutedEventArgs e)
        {
            Process.Start("http://localhost:" + ConfigurationManager.Configuration.Port + "/");
        }

        private void MainWindow_OnClosing(object sender, CancelEventArgs e)
        {
            if (this._close)
            {
                return;
            }

            // Any close not started by Exit is cancelled and the window only hides, so the
            // application keeps running.
            e.Cancel = true;
            this.Visibility = Visibility.Hidden;
        }

        private void Button_Click_Port(object sender, RoutedEventArgs e)
        {
            // Takes the port from the view model and saves it, then starts the service before
            // rerunning diagnostics.
            ConfigurationManager.Configuration.Port = MainViewModel.Instance.PortNumber;
            ConfigurationManager.SaveConfiguration();

            RenvetecController.Instance.StartService();

            MainViewModel.Instance.DiagnosticSequence();
        }

        /// <summary>
        /// Go diagnostic 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            MainViewModel.Instance.DiagnosticSequence();
        }

        public void SetIcon(StateViewModel.State state)
        {
            // Any state other than Def, Yep and Nop leaves the current icon unchanged.
            switch (state)
            {
                case StateViewModel.State.Def:
                    this.TaskBarIcon.Icon = Properties.Resources.vignDef;
                    break;
                case StateViewModel.State.Yep:
                    this.TaskBarIcon.Icon = Properties.Resources.vignYep;
                    break;
                case StateViewModel.State.Nop:
                    this.TaskBarIcon.Icon = Properties.Resources.vignNop;
                    break;
            }
        }

        /// <summary>
        /// check new announcement of version
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void CheckVersionClick(object sender, RoutedEventArgs e)
        {
            CheckVersion check = new CheckVersion();
            // CheckUpdates returns its result directly, so the handler waits for it; only Upgrade
            // is awaited.
            var result = check.CheckUpdates(VersionChannel.Stable);

            if (result == CheckUpdateEnum.NewVersionAvailable)
            {
                var msg = LocalizationComponent.TranslateText("Release.NewReleaseAvailable");
                var caption = LocalizationComponent.TranslateText("Release.Caption");

                // The translated text is a format string, filled with the product name and the
                // version that CheckUpdates found.
                msg = String.Format(msg, "Renvetec Server", check.Version);
                var resultMessageBox = MessageBox.Show(this, msg, caption, MessageBoxButton.YesNo, MessageBoxImage.Asterisk);

                if (resultMessageBox == MessageBoxResult.Yes)
                {
                    result = await check.Upgrade(VersionChannel.Stable);
                    // Any result other than UpgradeError or NotStarted counts as success:
                    // check.Uri is launched and the whole application shuts down.
                    if (result != CheckUpdateEnum.UpgradeError && result != CheckUpdateEnum.NotStarted)
                    {
                        Process.Start(check.Uri);
                        Application.Current.Shutdown();
                    }
                }
            }
            else
            {
                // Every result other than NewVersionAvailable, including errors, is reported as no
                // new release.
                var msg = LocalizationComponent.TranslateText("Release.NoRelease");
                var caption = LocalizationComponent.TranslateText("Release.Caption");
                msg = String.Format(msg, "Renvetec Server");

                MessageBox.Show(this, msg, caption, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }


        private void Window_Initialized(object sender, EventArgs e)
        {
            // Runs diagnostics once as soon as the window is initialized, before any button is
            // pressed.
            MainViewModel.Instance.DiagnosticSequence();
        }
    }
}
