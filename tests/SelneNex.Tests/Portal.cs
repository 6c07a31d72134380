/*
 * Answers one HTTP request on a free loopback port with a fixed Status reply, so the app's update
 * check and RestService run against known values. The assembly attribute runs tests one at a time,
 * because they share statics such as the address in Constants and the phone's fields.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SelneNex.Tests
{
    /// <summary>The portal's API on this machine: answers one request with a Status reply whose ErrorMessage is Download.</summary>
    sealed class Portal : IDisposable
    {
        public const string Download = "http://127.0.0.1/SelneNex.apk";
        readonly HttpListener listener = new HttpListener();
        public readonly string Url = "http://127.0.0.1:" + FreePort() + "/";
        /// <summary>The path of the request served.</summary>
        public readonly Task<string> Served;

        public Portal(string result, string errorCode)
        {
            listener.Prefixes.Add(Url);
            listener.Start();
            // Double braces stand for literal braces. With result 1.3 and error code 1, the body
            // is a JSON object with Result 1.3, ErrorCode 1 and ErrorMessage set to Download.
            Served = Serve($"{{\"Result\":\"{result}\",\"ErrorCode\":\"{errorCode}\",\"ErrorMessage\":\"{Download}\"}}");
        }

        async Task<string> Serve(string reply)
        {
            var context = await listener.GetContextAsync();
            byte[] body = Encoding.UTF8.GetBytes(reply);
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
            return context.Request.Url.AbsolutePath;
        }

        public static int FreePort()
        {
            // Port 0 lets the system choose an unused port. The port number is read and the socket
            // released, so the HttpListener can bind that port.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            int port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }

        public void Dispose() => listener.Close();
    }
}
