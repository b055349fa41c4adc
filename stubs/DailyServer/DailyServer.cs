// Stand-in for the game's daily-information server, which DailyModeController asks at its dailyInfoProvider URL:
// a small HTTP server on 127.0.0.1. Every GET is answered with the JSON the controller parses into
// DailyModeInformation: {"seed":yyyymmdd,"started":"yyyy-MM-ddT00:00:00.000Z","version":n}, for today's date (UTC).
// The seed is the date as the number yyyymmdd, so every run of a day gets the same daily mode. Start it from code
// (the host, tests): Start(port) returns the URL to put in dailyInfoProvider; Stop() ends it.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class DailyServer
{
    static readonly object sync = new object();
    static TcpListener listener;
    static int version;

    /// <summary>The URL of the running server, or null.</summary>
    public static string Url { get; private set; }

    /// <summary>
    /// Starts the server on 127.0.0.1 at the port (0: a free one) and returns its URL. version is the game version the
    /// answers name (the game rejects a daily mode whose version is above its own client version code).
    /// A running server is stopped first.
    /// </summary>
    public static string Start(int port = 0, int version = 0)
    {
        lock (sync)
        {
            StopLocked();
            var l = new TcpListener(IPAddress.Loopback, port);
            l.Start();
            listener = l;
            DailyServer.version = version;
            Url = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port + "/";
            new Thread(() => Accept(l)) { IsBackground = true, Name = "DailyServer" }.Start();
            return Url;
        }
    }

    public static void Stop()
    {
        lock (sync) StopLocked();
    }

    static void StopLocked()
    {
        listener?.Stop();
        listener = null;
        Url = null;
    }

    /// <summary>The answer for a day: its date as the seed and its start (midnight UTC) in the game's date format.</summary>
    public static string InformationFor(DateTime day, int version)
    {
        var date = day.Date;
        var seed = date.Year * 10000 + date.Month * 100 + date.Day;
        var started = date.ToString("s", CultureInfo.InvariantCulture) + ".000Z";
        return "{\"seed\":" + seed + ",\"started\":\"" + started + "\",\"version\":" + version + "}";
    }

    static void Accept(TcpListener l)
    {
        try
        {
            while (true)
            {
                var c = l.AcceptTcpClient();
                ThreadPool.QueueUserWorkItem(_ => Answer(c));
            }
        }
        catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
        {
            // stopped
        }
    }

    static void Answer(TcpClient c)
    {
        using (c)
        {
            try
            {
                c.ReceiveTimeout = 5000;
                var stream = c.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                var requestLine = reader.ReadLine() ?? "";
                string header;
                while (!string.IsNullOrEmpty(header = reader.ReadLine()))
                {
                }

                var method = requestLine.Split(' ')[0];
                string status, body;
                if (method == "GET" || method == "HEAD")
                {
                    status = "200 OK";
                    body = InformationFor(DateTime.UtcNow, version);
                }
                else
                {
                    status = "405 Method Not Allowed";
                    body = "";
                }

                var bytes = Encoding.UTF8.GetBytes(body);
                var head = "HTTP/1.1 " + status + "\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: " +
                           bytes.Length + "\r\nConnection: close\r\n\r\n";
                var headBytes = Encoding.ASCII.GetBytes(head);
                stream.Write(headBytes, 0, headBytes.Length);
                if (method != "HEAD") stream.Write(bytes, 0, bytes.Length);
                stream.Flush();
            }
            catch (IOException)
            {
            }
        }
    }
}
