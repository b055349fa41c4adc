// Stand-in for Twitch's chat service, which the game's chat client (TwitchIRC) logs in to and whose chatters list
// ViewerNamePuller reads: a console program a player starts beside the game with the channel's key,
// `dotnet run --project stubs/TwitchChat -- <key> [viewer...]`.
// - IRC on 127.0.0.1 at TWITCH_IRC_PORT (default 6667): a login (PASS, NICK) whose PASS is the key is welcomed under
//   its nick (001) and may JOIN its channel; another key is refused as Twitch refuses it (a NOTICE, then the connection
//   closes). PING gets PONG; what the game says in the channel (PRIVMSG) shows on standard output.
// - Each line typed on standard input as `viewer: text` goes to the joined channels as that viewer's chat line.
// - HTTP on 127.0.0.1 at the port of TWITCH_CHATTERS_URL (default 6680): GET /group/user/<channel>/chatters answers the
//   channel's chatters list: its broadcaster while logged in, and the viewers named at start or who have spoken.
// Tests start it from code: Start(key, ircPort, chattersPort, viewers) (port 0: a free one), Type(line), Stop().
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

public static class TwitchChat
{
    const string Server = "tmi.twitch.tv";
    static readonly Regex Name = new Regex(@"^\w+$");
    static readonly object sync = new object();
    static readonly List<string> viewers = new List<string>();
    static readonly List<Member> members = new List<Member>();
    static TcpListener irc, chatters;
    static string key;

    /// <summary>Where the stand-in shows what happens in the chat (standard output unless set).</summary>
    public static Action<string> Show = Console.WriteLine;

    public static int IrcPort { get; private set; }
    public static int ChattersPort { get; private set; }

    /// <summary>A logged-in connection and the channel it joined (null until it joins).</summary>
    sealed class Member
    {
        public string Nick, Channel;
        public StreamWriter Output;
    }

    public static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.Error.WriteLine("usage: TwitchChat <channel key> [viewer...]");
            return 2;
        }
        if (!int.TryParse(Environment.GetEnvironmentVariable("TWITCH_IRC_PORT"), out var ircPort)) ircPort = 6667;
        var url = Environment.GetEnvironmentVariable("TWITCH_CHATTERS_URL");
        var chattersPort = string.IsNullOrEmpty(url) ? 6680 : new Uri(url.Replace("{0}", "channel")).Port;
        Start(args[0], ircPort, chattersPort, args.Skip(1).ToArray());
        Show($"chat on 127.0.0.1:{IrcPort}, chatters list on 127.0.0.1:{ChattersPort}; type 'viewer: text' to chat");
        string line;
        while ((line = Console.ReadLine()) != null)
            if (line.Trim().Length > 0 && !Type(line)) Show("type 'viewer: text' (a viewer's name is letters, digits and _)");
        Stop();
        return 0;
    }

    /// <summary>Starts both servers on 127.0.0.1 (port 0: a free one) for the channel's key; a running stand-in is stopped first.</summary>
    public static void Start(string channelKey, int ircPort, int chattersPort, params string[] namedViewers)
    {
        lock (sync)
        {
            StopLocked();
            key = channelKey;
            viewers.AddRange(namedViewers.Select(v => v.ToLowerInvariant()).Where(v => Name.IsMatch(v)).Distinct());
            irc = Listen(ircPort, Login);
            chatters = Listen(chattersPort, Answer);
            IrcPort = ((IPEndPoint)irc.LocalEndpoint).Port;
            ChattersPort = ((IPEndPoint)chatters.LocalEndpoint).Port;
        }
    }

    public static void Stop()
    {
        lock (sync) StopLocked();
    }

    static void StopLocked()
    {
        irc?.Stop();
        chatters?.Stop();
        irc = chatters = null;
        foreach (var member in members) member.Output.BaseStream.Close();
        members.Clear();
        viewers.Clear();
    }

    /// <summary>A typed line `viewer: text`: the viewer says the text in every joined channel. False if it is not that form.</summary>
    public static bool Type(string line)
    {
        var colon = line.IndexOf(':');
        if (colon < 0) return false;
        var viewer = line.Substring(0, colon).Trim().ToLowerInvariant();
        var text = line.Substring(colon + 1).Trim();
        if (!Name.IsMatch(viewer) || text.Length == 0) return false;
        lock (sync)
        {
            if (!viewers.Contains(viewer)) viewers.Add(viewer);
            foreach (var member in members.Where(m => m.Channel != null))
                Write(member, $":{viewer}!{viewer}@{viewer}.{Server} PRIVMSG #{member.Channel} :{text}");
        }
        return true;
    }

    static TcpListener Listen(int port, Action<TcpClient> serve)
    {
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    new Thread(() => serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                // stopped
            }
        }) { IsBackground = true, Name = "TwitchChat" }.Start();
        return listener;
    }

    /// <summary>One IRC connection: the login, then JOIN, PART, PING and the member's chat lines until it closes.</summary>
    static void Login(TcpClient client)
    {
        var stream = client.GetStream();
        var input = new StreamReader(stream, new UTF8Encoding(false));
        var member = new Member { Output = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true } };
        string pass = null;
        bool welcomed = false;
        try
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                var space = line.IndexOf(' ');
                var command = (space < 0 ? line : line.Substring(0, space)).ToUpperInvariant();
                var rest = space < 0 ? "" : line.Substring(space + 1);
                lock (sync)
                {
                    if (command == "PING") Write(member, $":{Server} PONG {Server} {rest}");
                    else if (command == "PASS") pass = rest;
                    else if (command == "NICK" && !welcomed)
                    {
                        if (pass != key)
                        {
                            Show($"a login as {rest} was refused: wrong key");
                            Write(member, $":{Server} NOTICE * :Login authentication failed");
                            return;
                        }
                        member.Nick = rest.ToLowerInvariant();
                        welcomed = true;
                        members.Add(member);
                        Write(member, $":{Server} 001 {member.Nick} :Welcome, GLHF!");
                    }
                    else if (!welcomed) continue;
                    else if (command == "JOIN")
                    {
                        member.Channel = rest.Trim().TrimStart('#').ToLowerInvariant();
                        Write(member, $":{member.Nick}!{member.Nick}@{member.Nick}.{Server} JOIN #{member.Channel}");
                        Show($"{member.Nick} joined #{member.Channel}");
                    }
                    else if (command == "PART") member.Channel = null;
                    else if (command == "PRIVMSG" && rest.Contains(" :")) Show(member.Nick + ": " + rest.Substring(rest.IndexOf(" :") + 2));
                }
            }
        }
        catch (Exception e) when (e is IOException || e is ObjectDisposedException)
        {
            // the connection ended
        }
        finally
        {
            lock (sync) members.Remove(member);
            client.Close();
        }
    }

    // Called with sync held.
    static void Write(Member member, string line)
    {
        try
        {
            member.Output.WriteLine(line);
        }
        catch (Exception e) when (e is IOException || e is ObjectDisposedException)
        {
            // the connection ended; its reader removes it
        }
    }

    /// <summary>One HTTP request: the chatters list of /group/user/&lt;channel&gt;/chatters, else 404.</summary>
    static void Answer(TcpClient client)
    {
        using (client)
        {
            try
            {
                client.ReceiveTimeout = 5000;
                var stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                var request = (reader.ReadLine() ?? "").Split(' ');
                while (!string.IsNullOrEmpty(reader.ReadLine()))
                {
                }

                var path = request.Length > 1 ? request[1].Split('?')[0].Trim('/').Split('/') : new string[0];
                var channel = path.Length == 4 && path[0] == "group" && path[1] == "user" && path[3] == "chatters" ? path[2].ToLowerInvariant() : null;
                var status = "404 Not Found";
                var body = "";
                if (request[0] == "GET" && channel != null && Name.IsMatch(channel))
                    lock (sync)
                    {
                        var broadcaster = members.Any(m => m.Channel == channel) ? "\"" + channel + "\"" : "";
                        var names = string.Join(",", viewers.Where(v => v != channel).Select(v => "\"" + v + "\""));
                        var count = viewers.Count(v => v != channel) + (broadcaster.Length > 0 ? 1 : 0);
                        status = "200 OK";
                        body = "{\"_links\":{},\"chatter_count\":" + count + ",\"chatters\":{\"broadcaster\":[" + broadcaster +
                               "],\"vips\":[],\"moderators\":[],\"staff\":[],\"admins\":[],\"global_mods\":[],\"viewers\":[" + names + "]}}";
                    }

                var bytes = Encoding.UTF8.GetBytes(body);
                var head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: " +
                                                   bytes.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(bytes, 0, bytes.Length);
            }
            catch (IOException)
            {
            }
        }
    }
}
