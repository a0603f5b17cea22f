/*
 * Serves HTTP by accepting requests on a background thread and answering each one on the thread
 * pool, passing the path and query to the service. Start must be called before Stop; Stop closes
 * the listener, which ends the accept loop.
 */
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Renvetec.BusinessLayer.Api;

namespace Renvetec.Api
{
    /// <summary>
    /// Answers HTTP requests on all interfaces at the port through the Renvetec service.
    /// </summary>
    public class RenvetecAppSelfHost : IRenvetecAppHost
    {
        private readonly IRenvetecService _service;
        private HttpListener _listener;

        public RenvetecAppSelfHost(IRenvetecService service)
        {
            _service = service;
        }

        public void Start(int port)
        {
            _listener = new HttpListener();
            _listener.Prefixes.Add("http://+:" + port + "/");
            _listener.Start();
            // The loop keeps the listener it was started with, even if Start runs again and
            // replaces the field.
            HttpListener listener = _listener;
            new Thread(() => Listen(listener)) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Listen(HttpListener listener)
        {
            while (listener.IsListening)
            {
                try
                {
                    HttpListenerContext context = listener.GetContext();
                    // Answering on the thread pool lets the loop go back to accepting at once.
                    ThreadPool.QueueUserWorkItem(state => Answer(context));
                }
                catch (HttpListenerException)
                {
                    // GetContext throws this once the listener is closed, which ends the thread.
                    return;
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            object answer = _service.Any(context.Request.Url.AbsolutePath, context.Request.QueryString);
            // Strings are sent as they are and other answers as JSON, so a null answer becomes the
            // text "null".
            byte[] body = Encoding.UTF8.GetBytes(answer as string ?? JsonConvert.SerializeObject(answer));
            // A null answer means the route is unknown, so it gives 404.
            context.Response.StatusCode = answer == null ? 404 : 200;
            context.Response.ContentType = answer is string ? "text/html; charset=utf-8" : "application/json";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
