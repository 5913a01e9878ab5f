/*
 * Runs a loopback HTTP proxy for tests and makes it the default web proxy until disposed. A
 * background thread accepts one connection at a time, records the requested URL and answers with
 * the reply function's text. Other threads can read the recorded URLs while the proxy runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SquawkBox.Tests
{
    /// A test's own HTTP proxy on a loopback port: answers each request with the reply its
    /// function gives for the requested URL, and keeps the URLs asked for
    sealed class ProxyListener : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port, which is read back when the proxy address is
        /// built.
        /// </summary>
        readonly TcpListener iListener = new TcpListener(IPAddress.Loopback, 0);
        readonly Func<string, string> iReply;
        /// <summary>
        /// Captured when the object is created, so Dispose can put back whatever proxy was set
        /// before this one.
        /// </summary>
        readonly IWebProxy iPreviousProxy = WebRequest.DefaultWebProxy;
        public readonly List<string> Requests = new List<string>();

        public ProxyListener(Func<string, string> reply)
        {
            iReply = reply;
            iListener.Start();
            // A background thread does not keep the test process alive if Dispose is never called.
            new Thread(Serve) { IsBackground = true }.Start();
            // What http_proxy gives the program
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)iListener.LocalEndpoint).Port + "/");
        }

        void Serve()
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = iListener.AcceptTcpClient())
                    {
                        NetworkStream stream = client.GetStream();
                        StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                        string url = reader.ReadLine().Split(' ')[1];
                        // Skips the headers up to the blank line that ends them; any request body
                        // is not read.
                        while (reader.ReadLine().Length > 0) { }
                        // Locked because the test thread reads this list while the serving thread
                        // adds to it.
                        lock (Requests) Requests.Add(url);
                        byte[] body = Encoding.ASCII.GetBytes(iReply(url));
                        // Closing after each reply stops the client from reusing the connection
                        // for another request.
                        byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\nProxy-Connection: close\r\n\r\n");
                        stream.Write(head, 0, head.Length);
                        stream.Write(body, 0, body.Length);
                    }
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
            catch (InvalidOperationException) { }
        }

        public void Dispose()
        {
            WebRequest.DefaultWebProxy = iPreviousProxy;
            iListener.Stop();
        }
    }
}
