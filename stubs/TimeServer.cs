// Replacement of the public time server that StartUI asks for the date: a small HTTP server on
// 127.0.0.1 that answers every GET with "0=" and the current Unix time in milliseconds.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Player
{
    public sealed class TimeServer : IDisposable
    {
        readonly TcpListener m_listener = new TcpListener(IPAddress.Loopback, 0);

        public TimeServer()
        {
            m_listener.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)m_listener.LocalEndpoint).Port}/time";
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>Where StartUI.m_timeUrl points.</summary>
        public string Url { get; }

        /// <summary>Moves the server's clock, as the time that passes while the player is away.</summary>
        public TimeSpan Shift { get; set; }

        void Serve()
        {
            while (true)
            {
                TcpClient client;
                try { client = m_listener.AcceptTcpClient(); }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { return; }
                using (client)
                {
                    var stream = client.GetStream();
                    var request = new StringBuilder();
                    var buffer = new byte[1024];
                    while (!request.ToString().Contains("\r\n\r\n"))
                    {
                        var n = stream.Read(buffer, 0, buffer.Length);
                        if (n == 0) break;
                        request.Append(Encoding.ASCII.GetString(buffer, 0, n));
                    }
                    var body = "0=" + (DateTimeOffset.UtcNow + Shift).ToUnixTimeMilliseconds();
                    var reply = $"HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n{body}";
                    var bytes = Encoding.ASCII.GetBytes(reply);
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
        }

        public void Dispose() => m_listener.Stop();
    }
}
