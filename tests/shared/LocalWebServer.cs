/*
 * Serves HTTP on a loopback port chosen at start. A background thread accepts connections and
 * hands each to the thread pool, where the request head is read up to its blank line and the body
 * by Content-Length. The method and target are logged, and the handler's text goes back with its
 * status and headers before the connection closes. Tests set Port as the program's proxy, so the
 * target is the full address.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DALMEVIA.Tests
{
    /// <summary>
    /// A small HTTP server on 127.0.0.1 that the program reaches as its proxy: every request names
    /// the full address, and the handler answers it (status, extra headers, body).
    /// </summary>
    public sealed class LocalWebServer : IDisposable
    {
        public delegate string Handler(string method, string url, string body, out int status, out string headers);

        /// <summary>
        /// Port 0 lets the system pick a free port, which Port reads back from the bound endpoint
        /// after Start.
        /// </summary>
        private readonly TcpListener mListener = new TcpListener(IPAddress.Loopback, 0);
        private readonly Handler mHandler;
        /// <summary>
        /// Filled from pool threads under a lock on the list itself, so readers should take the
        /// same lock.
        /// </summary>
        public readonly List<string> Requests = new List<string>();

        public LocalWebServer(Handler handler)
        {
            mHandler = handler;
            mListener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public int Port { get { return ((IPEndPoint)mListener.LocalEndpoint).Port; } }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    // Blocks until a client connects; once Dispose stops the listener this throws,
                    // and the catches below end the thread.
                    TcpClient client = mListener.AcceptTcpClient();
                    ThreadPool.QueueUserWorkItem(_ => Serve(client));
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                string head = "";
                // Each byte becomes one char, so the head is read as single-byte text; a
                // connection closed before the blank line gets no answer.
                while (!head.EndsWith("\r\n\r\n"))
                {
                    int b = stream.ReadByte();
                    if (b < 0) return;
                    head += (char)b;
                }
                string[] lines = head.Split(new[] { "\r\n" }, StringSplitOptions.None);
                string[] first = lines[0].Split(' ');
                int length = 0;
                foreach (string line in lines)
                {
                    // The header name is 15 characters long, so Substring(15) leaves its value;
                    // without the header the body length stays 0.
                    if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                        length = int.Parse(line.Substring(15).Trim());
                }
                byte[] body = new byte[length];
                for (int read = 0; read < length;) read += stream.Read(body, read, length - read);
                lock (Requests) Requests.Add(first[0] + " " + first[1]);
                int status;
                string headers;
                string answer = mHandler(first[0], first[1], Encoding.UTF8.GetString(body), out status, out headers);
                byte[] content = Encoding.UTF8.GetBytes(answer ?? "");
                // Extra headers are inserted as given, so each must end in \r\n; Connection: close
                // matches serving one request per connection.
                byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + " X\r\nContent-Type: text/html; charset=utf-8\r\n"
                    + (headers ?? "") + "Content-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(reply, 0, reply.Length);
                stream.Write(content, 0, content.Length);
            }
        }

        public void Dispose()
        {
            mListener.Stop();
        }
    }
}
