using System;
using UnityEngine;

/// <summary>
/// Runs one voting event at a time for the Twitch chat. With the Twitch integration on, it connects the scene's
/// TwitchIRC at start, so that the chat's commands reach the CommandParser; it announces each event in the chat and
/// passes the viewers' votes to the running event.
/// </summary>
public class VotingManager : MonoBehaviour
{
    [SerializeField]
    private TwitchIRC irc;

    public event Action<AbstractVotingEvent> StartedVotingEvent;
    public event Action<AbstractVotingEvent, bool> FinishedVotingEvent;

    public AbstractVotingEvent CurrentVotingEvent { get; private set; }

    private void Start()
    {
        if (TwitchSetting.Active)
            irc.StartIRC();
    }

    /// <summary>
    /// Starts the voting event unless another one is running.
    /// </summary>
    public bool StartVoting(AbstractVotingEvent votingEvent)
    {
        if (CurrentVotingEvent != null)
            return false;

        CurrentVotingEvent = votingEvent;
        votingEvent.VotingFinished += VotingFinished;
        votingEvent.StartVoting();

        irc.SendMsg(votingEvent.VotingName + ": " + votingEvent.VotingDescription);
        irc.SendMsg(votingEvent.OptionsDescription);

        StartedVotingEvent?.Invoke(votingEvent);
        return true;
    }

    /// <summary>
    /// Adds the vote to the running voting event; false if none runs or the event refuses the vote.
    /// </summary>
    public bool AddVote(Vote vote)
    {
        return CurrentVotingEvent != null && CurrentVotingEvent.AddVote(vote);
    }

    private void VotingFinished(AbstractVotingEvent votingEvent, bool success)
    {
        votingEvent.VotingFinished -= VotingFinished;
        CurrentVotingEvent = null;

        if (!success)
            irc.SendMsg(votingEvent.CanceledDescription);

        FinishedVotingEvent?.Invoke(votingEvent, success);
    }
}
