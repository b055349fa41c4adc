/*
 * Takes raw Twitch IRC lines and cuts out the sender nick and message text. Text that starts with
 * the command prefix is split into a lowercase command name and space-separated parameters. The
 * command goes to every handler, and each non-empty reply is whispered back to the sender.
 */
using System.Linq;
using UnityEngine;

public class CommandParser : MonoBehaviour
{
    //Vote: Vote for menu selection in-game. (! VOTE 1 | 2 | 3 | 4)

    [SerializeField]
    private readonly string commandStart = "!";
    private IChatCommandHandler[] handlers;

    [SerializeField]
    private TwitchIRC irc;

    private void Start()
    {
        irc.messageRecievedEvent.AddListener(msgReceived);

        handlers = new IChatCommandHandler[]
        {
            new VoteEventCommand(FindObjectOfType<VotingManager>()),
        };
    }

    private void msgReceived(string msg)
    {
        var x = msg.IndexOf("PRIVMSG #");
        // 11 is the 9 characters of "PRIVMSG #" plus the 2 of " :" after the channel name. With
        // channel "abc", the text starts 14 characters after the match.
        var msgString = msg.Substring(x + irc.channelName.Length + 11);
        // The nick sits between the leading ':' and the first '!' of the IRC prefix.
        var user = msg.Substring(1, msg.IndexOf('!') - 1);
        Debug.Log(user);
        executeCommand(msgString, user);
    }

    private void executeCommand(string msgString, string user)
    {
        if (!msgString.StartsWith(commandStart)) return;

        ChatCommand command;

        var split = msgString.Substring(commandStart.Length).Split(' ');
        command.User = user;
        command.Command = split[0].ToLower();
        // "!Vote 2" gives command "vote" and parameters ["2"]; parameters keep their case.
        command.Parameters = split.Skip(1).ToArray();

        foreach (var handler in handlers)
        {
            var response = handler.HandleCommand(command);
            if (response != string.Empty)
            {
                irc.Whisper(command.User, response);
            }
        }
    }
}
