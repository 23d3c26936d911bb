// Stand-in for the game's stats server (http://stats.example: /v1/Login, /v1/Pay, /v1/CoinItem, ..., /PayReissue).
// A small HTTP server on 127.0.0.1 that the game reaches through the http_proxy environment variable, so requests
// arrive in proxy form (absolute URL in the request line). Each request is recorded (the full URL, one line, printed
// and appended to the --log file) and answered 200 with an empty body; a path ending in /PayReissue answers
// {"Reissue":[]}: like the billing stand-in, it grants no purchase.
// Usage: StatsServer [--port N (8765)] [--log FILE]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

public static class Program
{
    static string _log;
    static readonly object Lock = new object();

    /// <summary>Our addition for tests: the [id, productId] pairs that PayReissue answers. Only a test's own call adds to it.</summary>
    public static readonly List<object[]> TestReissue = new List<object[]>();

    public static void Main(string[] args)
    {
        int port = 8765;
        string log = null;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            else if (args[i] == "--log") log = args[i + 1];
        }
        Start(port, log);
        Console.WriteLine("stats server listening on 127.0.0.1:" + port);
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Listens on 127.0.0.1 (port 0: a free one) and serves in the background until the listener is stopped.</summary>
    public static TcpListener Start(int port, string log)
    {
        _log = log;
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(() =>
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    Task.Run(() => Serve(client));
                }
            }
            catch (Exception) { }   // stopped
        });
        return listener;
    }

    static void Serve(TcpClient client)
    {
        try
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                while (true)
                {
                    string requestLine = reader.ReadLine();
                    if (string.IsNullOrEmpty(requestLine)) return;
                    string host = null;
                    int length = 0;
                    bool close = false;
                    string line;
                    while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                    {
                        int colon = line.IndexOf(':');
                        if (colon < 0) continue;
                        string name = line.Substring(0, colon).Trim().ToLowerInvariant();
                        string value = line.Substring(colon + 1).Trim();
                        if (name == "host") host = value;
                        else if (name == "content-length") length = int.Parse(value);
                        else if ((name == "connection" || name == "proxy-connection") && value.ToLowerInvariant() == "close") close = true;
                    }
                    if (length > 0) reader.ReadBlock(new char[length], 0, length);

                    string[] parts = requestLine.Split(' ');
                    string target = parts.Length > 1 ? parts[1] : "/";
                    string url = target.StartsWith("/") ? "http://" + (host ?? "localhost") + target : target;
                    Record(url);

                    string path = url;
                    int q = path.IndexOf('?');
                    if (q >= 0) path = path.Substring(0, q);
                    string body = path.EndsWith("/PayReissue") ? ReissueBody() : "";
                    byte[] bodyBytes = Encoding.UTF8.GetBytes(body);
                    string head = "HTTP/1.1 200 OK\r\nContent-Type: " + (body.Length > 0 ? "application/json" : "text/plain") +
                                  "; charset=utf-8\r\nContent-Length: " + bodyBytes.Length + "\r\n" +
                                  (close ? "Connection: close\r\n" : "") + "\r\n";
                    byte[] headBytes = Encoding.ASCII.GetBytes(head);
                    stream.Write(headBytes, 0, headBytes.Length);
                    stream.Write(bodyBytes, 0, bodyBytes.Length);
                    stream.Flush();
                    if (close) return;
                }
            }
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("stats server: " + e.Message);
        }
    }

    static void Record(string url)
    {
        lock (Lock)
        {
            Console.WriteLine(url);
            if (_log != null) File.AppendAllText(_log, url + Environment.NewLine);
        }
    }

    static string ReissueBody()
    {
        lock (Lock) return JsonSerializer.Serialize(new Dictionary<string, object> { { "Reissue", TestReissue } });
    }
}
