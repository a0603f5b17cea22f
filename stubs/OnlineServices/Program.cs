// Stand-in for the Renvetec online services, which can't be had here: an HttpListener on a loopback
// port that answers from a data file (services.json beside it, or the file named on the command line).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Renvetec.OnlineServices
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Start(int.Parse(args[0]), args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "services.json"));
            Console.WriteLine("Renvetec online services stand-in on http://localhost:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start(int port, string dataFile)
        {
            JObject data = JObject.Parse(File.ReadAllText(dataFile));
            data["folder"] = Path.GetDirectoryName(Path.GetFullPath(dataFile));
            var listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = listener.GetContext();
                    }
                    catch (HttpListenerException)
                    {
                        return;
                    }
                    ThreadPool.QueueUserWorkItem(_ => Answer(context, data));
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        private static void Answer(HttpListenerContext context, JObject data)
        {
            var query = context.Request.QueryString;
            string path = context.Request.Url.AbsolutePath;
            JToken answer = null;
            byte[] file = null;
            if (path.StartsWith("/download/"))
            {
                // The installers are files beside the data file.
                string installer = Path.Combine((string)data["folder"], Path.GetFileName(path));
                file = File.Exists(installer) ? File.ReadAllBytes(installer) : null;
            }

            switch (path)
            {
                case "/":
                    answer = "Renvetec online services";
                    break;
                case "/media/ids":
                    // The guide's name gives the field its id is in: Renvetec ids are ZMediaDbId, others <name>Id.
                    string field = query["scraper"] == "Renvetec" ? "ZMediaDbId" : query["scraper"] + "Id";
                    answer = data["media"].FirstOrDefault(entry => (string)entry["Type"] == query["type"] && (string)entry[field] == query["id"]);
                    break;
                case "/version/latest":
                    answer = data["versions"][query["channel"]];
                    break;
                case "/reach":
                    // Connects back to the caller on the port: a connection passes its firewall, the page its NAT.
                    var caller = new UriBuilder("http", context.Request.RemoteEndPoint.Address.ToString(), int.Parse(query["port"])).Uri;
                    answer = new JObject { ["Tcp"] = Try(() => new TcpClient(caller.Host.Trim('[', ']'), caller.Port).Dispose()),
                                           ["Http"] = Try(() => new HttpClient().GetStringAsync(caller).Wait()) };
                    break;
            }

            byte[] body = file ?? Encoding.UTF8.GetBytes(answer?.ToString() ?? string.Empty);
            context.Response.StatusCode = answer == null && file == null ? 404 : 200;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private static bool Try(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
