/*
 * Serves a fixed map of paths to texts over HTTP on the loopback address. The constructor picks a
 * free port, starts the listener and a background thread that answers requests until Dispose
 * closes the listener.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace MPlayer_FormVer.Tests
{
    /// <summary> An HTTP server on 127.0.0.1 that answers each path with a fixed text. </summary>
    public sealed class LocalServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, string> pages;

        public LocalServer(Dictionary<string, string> pages_)
        {
            pages = pages_;
            // Binding to port 0 lets the system pick a free port; the probe is stopped at once so
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            // A background thread does not keep the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url { get; private set; }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // GetContext throws once the listener is closed, which ends the thread.
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                string text;
                // Keys carry no leading slash, so /good.txt looks up good.txt; any other path gets
                // 404 with "not found".
                bool found = pages.TryGetValue(context.Request.Url.AbsolutePath.TrimStart('/'), out text);
                byte[] body = Encoding.UTF8.GetBytes(found ? text : "not found");
                context.Response.StatusCode = found ? 200 : 404;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
