// Stands in for the news site's RSS server: a loopback HTTP proxy that answers a GET of any address
// with the file DIR/CLASS.xml, CLASS being the address's query parameter class, sent in GB2312.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace FeedServer
{
    public static class Program
    {
        // dotnet run --project stubs/FeedServer -- DIR PORT
        public static void Main(string[] args)
        {
            Start(args[0], int.Parse(args[1]));
            Console.WriteLine("Serving " + args[0] + " on 127.0.0.1:" + args[1]);
            Thread.Sleep(Timeout.Infinite);
        }

        // Listens on 127.0.0.1:port (0 for a free one) and serves each connection in the background.
        public static TcpListener Start(string dir, int port)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    TcpClient client = await listener.AcceptTcpClientAsync();
                    _ = Task.Run(() => Serve(client, dir));
                }
            });
            return listener;
        }

        private static void Serve(TcpClient client, string dir)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                // "GET http://news.baidu.com/n?cmd=1&class=civilnews&tn=rss HTTP/1.1", then headers.
                string[] request = reader.ReadLine().Split(' ');
                while (reader.ReadLine() != "")
                {
                }
                string feedClass = null;
                foreach (string pair in new Uri(request[1]).Query.TrimStart('?').Split('&'))
                {
                    if (pair.StartsWith("class=")) feedClass = Uri.UnescapeDataString(pair.Substring(6));
                }
                string path = Path.Combine(dir, feedClass + ".xml");
                byte[] body = feedClass != null && File.Exists(path)
                    ? Encoding.GetEncoding("gb2312").GetBytes(File.ReadAllText(path)) : null;
                string head = body == null
                    ? "HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\n"
                    : "HTTP/1.1 200 OK\r\nContent-Type: text/xml; charset=gb2312\r\nContent-Length: " + body.Length + "\r\n";
                stream.Write(Encoding.ASCII.GetBytes(head + "Connection: close\r\n\r\n"));
                if (body != null) stream.Write(body);
            }
        }
    }
}
