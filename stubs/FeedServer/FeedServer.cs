// Stand-in for the news site: the app reads its RSS feed over HTTP, and this machine has no internet.
// A plain HTTP server on 127.0.0.1 that answers any request, whatever method, host or path it names
// (the app reaches it as its HTTP proxy, HTTP_PROXY=http://127.0.0.1:<port>), with the RSS file given.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace FeedServer
{
    /// <summary>
    /// Answers each HTTP request on the loopback port with the RSS file, read afresh each time, or
    /// an empty 404 if it is missing; one background thread serves connections one at a time,
    /// closing each after the reply.
    /// </summary>
    public class FeedServer
    {
        private readonly TcpListener _listener;
        private readonly string _feedFile;

        public FeedServer(string feedFile, int port)
        {
            _feedFile = feedFile;
            _listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        public void Start()
        {
            _listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Stop() => _listener.Stop();

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try { client = _listener.AcceptTcpClient(); }
                catch (SocketException) { return; }
                catch (ObjectDisposedException) { return; }
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string line = reader.ReadLine();
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    byte[] body = File.Exists(_feedFile) ? File.ReadAllBytes(_feedFile) : null;
                    string head = body == null
                        ? "HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"
                        : "HTTP/1.1 200 OK\r\nContent-Type: application/rss+xml; charset=utf-8\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
                    Console.WriteLine("feed: " + line);
                    stream.Write(Encoding.ASCII.GetBytes(head));
                    if (body != null) stream.Write(body);
                }
            }
        }

        public static void Main(string[] args)
        {
            string file = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "feed.xml");
            int port = args.Length > 1 ? int.Parse(args[1]) : 8089;
            FeedServer server = new FeedServer(file, port);
            server.Start();
            Console.WriteLine("feed server on 127.0.0.1:" + server.Port + " serving " + file);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
