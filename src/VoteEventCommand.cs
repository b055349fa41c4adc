/// <summary>
/// Handles the chat command "!vote &lt;option&gt;": hands the sender's vote to the running voting event.
/// Replies nothing, so voters get no whisper.
/// </summary>
public class VoteEventCommand : IChatCommandHandler
{
    private const string commandName = "vote";
    private readonly VotingManager votingManager;

    public VoteEventCommand(VotingManager votingManager)
    {
        this.votingManager = votingManager;
    }

    public string HandleCommand(ChatCommand command)
    {
        if (command.Command != commandName || command.Parameters.Length == 0 || votingManager == null)
            return string.Empty;

        votingManager.AddVote(new Vote(command.User, command.Parameters[0].Trim()));
        return string.Empty;
    }
}
