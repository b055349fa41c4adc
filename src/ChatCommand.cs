/// <summary>
/// Chat input split into the sending user, a command name and parameter strings.
/// </summary>
public struct ChatCommand {
    public string User;
    public string Command;
    public string[] Parameters;
}
