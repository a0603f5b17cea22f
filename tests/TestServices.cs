/*
 * Provides the online services for tests: a shared instance started lazily from services.json in
 * the output folder, extra instances on other data files, and free loopback ports. The assembly
 * attribute runs tests one at a time, because they share these static servers and the
 * configuration.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Renvetec.Tests
{
    /// <summary>
    /// Starts the online-services stand-in once for the test run, on a free loopback port.
    /// </summary>
    public static class TestServices
    {
        private static readonly Lazy<string> LazyUrl = new Lazy<string>(() => Start(Path.Combine(AppContext.BaseDirectory, "services.json")));

        public static string Url => LazyUrl.Value;

        public static string Start(string dataFile)
        {
            int port = FreePort();
            Renvetec.OnlineServices.Program.Start(port, dataFile);
            return "http://localhost:" + port + "/";
        }

        public static int FreePort()
        {
            // Port 0 lets the operating system choose an unused port. The port number is read,
            // then the listener is stopped so that the caller can bind to it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
