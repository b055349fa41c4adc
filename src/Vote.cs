/// <summary>
/// One viewer's vote in a voting event: who voted and the option as typed in chat.
/// </summary>
public class Vote
{
    public Vote(string viewer, string choiceString)
    {
        Viewer = viewer;
        ChoiceString = choiceString;
    }

    public string Viewer { get; }
    public string ChoiceString { get; }
}
