/// <summary>
/// Handles a ChatCommand and returns a string reply.
/// </summary>
public interface IChatCommandHandler {
    string HandleCommand(ChatCommand command);
}
