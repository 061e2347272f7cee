/*
 * Starts an HttpListener on a free loopback port and serves a single request on a background task.
 * Before writing the fixed answer, it records the request's body, path and key header. Tests read
 * those properties once the call they made has returned.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Tests
{
    /// <summary>
    /// A listener on this machine that answers every request with one JSON text and keeps what it was sent.
    /// </summary>
    public sealed class ProtocolServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public ProtocolServer(string answer)
        {
            // Binding to port 0 lets the system choose a free port. The probe is stopped at once
            // so that HttpListener can take the same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://localhost:" + port;
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            // Only the first request is handled; this task answers no later ones.
            Task.Run(() =>
            {
                var context = _listener.GetContext();
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    Body = reader.ReadToEnd();
                }
                // Body, Path and Key are all set before the response is closed, so they are in
                // place by the time the client's call returns.
                Path = context.Request.Url.AbsolutePath;
                Key = context.Request.Headers["key"];
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            });
        }

        public string Url { get; }
        public string Body { get; private set; }
        public string Path { get; private set; }
        public string Key { get; private set; }

        public void Dispose()
        {
            // Closing the listener stops it from accepting requests and frees the port for later
            // tests.
            _listener.Close();
        }
    }
}
