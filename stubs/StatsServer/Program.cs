// Stand-in for the game's stats server (http://stats.example: /v1/Login, /v1/Pay, /v1/CoinItem, ..., /PayReissue).
// A small HTTP server on 127.0.0.1 that the game reaches through the http_proxy environment variable, so requests
// arrive in proxy form (absolute URL in the request line). Each request is recorded (the full URL, one line, printed
// and appended to the --log file) and answered 200 with an empty body; a path ending in /PayReissue answers
// {"Reissue":[[id,"productId"],...]} from the --reissue list file (lines "id productId"; [] when none).
// Usage: StatsServer [--port N (8765)] [--log FILE] [--reissue FILE]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

public static class Program
{
    static string _log;
    static string _reissue;
    static readonly object Lock = new object();

    public static void Main(string[] args)
    {
        int port = 8765;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            else if (args[i] == "--log") _log = args[i + 1];
            else if (args[i] == "--reissue") _reissue = args[i + 1];
        }
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("stats server listening on 127.0.0.1:" + port);
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            Task.Run(() => Serve(client));
        }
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
        List<object> list = new List<object>();
        if (_reissue != null && File.Exists(_reissue))
        {
            foreach (string raw in File.ReadAllLines(_reissue))
            {
                string[] f = raw.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length < 2) continue;
                long n;
                object id = long.TryParse(f[0], out n) ? (object)n : f[0];
                list.Add(new object[] { id, f[1] });
            }
        }
        return JsonSerializer.Serialize(new Dictionary<string, object> { { "Reissue", list } });
    }
}
