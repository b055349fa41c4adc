// Stand-in for the TwitchIRC chat component (the Unity community script the game uses for Twitch chat): a real IRC
// client over TCP. It connects only to the configured server: the public fields `server` and `port`, else the
// environment variables TWITCH_IRC_HOST and TWITCH_IRC_PORT, else 127.0.0.1:6667 (this machine). StartIRC connects on
// a background thread and sends PASS (when oauth is set), NICK and, after the welcome reply (001), JOIN #channelName.
// The reader thread answers PING with PONG and queues the welcome and every chat line (PRIVMSG); Update raises them on
// the main thread: ConnectionAccepted with the nickname the server accepted, messageRecievedEvent with the raw line.
// Empty credentials are taken from the static DefaultOAuth / DefaultNickName / DefaultChannelName at StartIRC (the
// host points them at the game's Twitch settings).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.Events;

public class TwitchIRC : MonoBehaviour
{
    public class MsgEvent : UnityEvent<string>
    {
    }

    public const string DefaultServer = "127.0.0.1";
    public const int DefaultPort = 6667;

    public static Func<string> DefaultOAuth;
    public static Func<string> DefaultNickName;
    public static Func<string> DefaultChannelName;

    public string oauth;
    public string nickName;
    public string channelName;
    /// <summary>The IRC server's host; empty: TWITCH_IRC_HOST, else 127.0.0.1.</summary>
    public string server;
    /// <summary>The IRC server's port; 0: TWITCH_IRC_PORT, else 6667.</summary>
    public int port;

    public MsgEvent messageRecievedEvent = new MsgEvent();

    public event Action<string> ConnectionAccepted;

    readonly object sync = new object();
    readonly Queue<string> received = new Queue<string>();
    readonly Queue<string> unsent = new Queue<string>();
    string acceptedNick;
    TcpClient client;
    StreamWriter output;
    bool welcomed;

    /// <summary>True once the server has welcomed the login (001) and until the connection ends.</summary>
    public bool Connected
    {
        get { lock (sync) return welcomed; }
    }

    /// <summary>Connects to the configured server and logs in; a running connection is closed first.</summary>
    public void StartIRC()
    {
        StopIRC();
        if (string.IsNullOrEmpty(oauth)) oauth = DefaultOAuth?.Invoke();
        if (string.IsNullOrEmpty(nickName)) nickName = DefaultNickName?.Invoke();
        if (string.IsNullOrEmpty(channelName)) channelName = DefaultChannelName?.Invoke();
        if (string.IsNullOrEmpty(channelName)) channelName = nickName;

        var host = !string.IsNullOrEmpty(server) ? server : Environment.GetEnvironmentVariable("TWITCH_IRC_HOST");
        if (string.IsNullOrEmpty(host)) host = DefaultServer;
        var portNumber = port;
        if (portNumber <= 0 && !int.TryParse(Environment.GetEnvironmentVariable("TWITCH_IRC_PORT"), out portNumber)) portNumber = DefaultPort;

        var tcp = new TcpClient();
        lock (sync) client = tcp;
        string pass = oauth, nick = nickName, channel = channelName;
        new Thread(() => Run(tcp, host, portNumber, pass, nick, channel)) { IsBackground = true, Name = "TwitchIRC" }.Start();
    }

    /// <summary>Sends a raw IRC command; commands given before the server's welcome are sent right after it.</summary>
    public void SendCommand(string cmd)
    {
        lock (sync)
        {
            if (welcomed) Write(cmd);
            else unsent.Enqueue(cmd);
        }
    }

    public void SendMsg(string msg)
    {
        SendCommand("PRIVMSG #" + channelName + " :" + msg);
    }

    public void Whisper(string user, string msg)
    {
        SendMsg("/w " + user + " " + msg);
    }

    /// <summary>The reader thread of one connection; it ends when the connection closes or is replaced.</summary>
    void Run(TcpClient tcp, string host, int portNumber, string pass, string nick, string channel)
    {
        try
        {
            tcp.Connect(host, portNumber);
            var stream = tcp.GetStream();
            var input = new StreamReader(stream, new UTF8Encoding(false));
            lock (sync)
            {
                if (client != tcp) return;
                output = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true };
                if (!string.IsNullOrEmpty(pass)) Write("PASS " + pass);
                Write("NICK " + nick);
            }

            string line;
            while ((line = input.ReadLine()) != null)
            {
                lock (sync)
                {
                    if (client != tcp) return;
                    var parts = line.Split(' ');
                    if (line.StartsWith("PING "))
                        Write("PONG " + line.Substring(5));
                    else if (parts.Length > 2 && parts[1] == "001")
                    {
                        Write("JOIN #" + channel);
                        welcomed = true;
                        acceptedNick = parts[2];
                        while (unsent.Count > 0) Write(unsent.Dequeue());
                    }
                    else if (line.Contains("PRIVMSG #"))
                        received.Enqueue(line);
                }
            }
        }
        catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
        {
            lock (sync)
                if (client == tcp) Debug.LogWarning("TwitchIRC: " + e.Message);
        }
        finally
        {
            lock (sync)
                if (client == tcp)
                {
                    output = null;
                    welcomed = false;
                }
        }
    }

    // Called with sync held.
    void Write(string cmd)
    {
        try
        {
            output?.WriteLine(cmd);
        }
        catch (Exception e) when (e is IOException || e is ObjectDisposedException)
        {
            Debug.LogWarning("TwitchIRC: " + e.Message);
        }
    }

    private void Update()
    {
        string nick;
        string[] lines;
        lock (sync)
        {
            nick = acceptedNick;
            acceptedNick = null;
            lines = received.ToArray();
            received.Clear();
        }
        if (nick != null) ConnectionAccepted?.Invoke(nick);
        foreach (var line in lines) messageRecievedEvent.Invoke(line);
    }

    void StopIRC()
    {
        TcpClient old;
        lock (sync)
        {
            old = client;
            client = null;
            output = null;
            welcomed = false;
            unsent.Clear();
            received.Clear();
            acceptedNick = null;
        }
        old?.Close();
    }

    private void OnDisable()
    {
        StopIRC();
    }

    private void OnDestroy()
    {
        StopIRC();
    }
}
