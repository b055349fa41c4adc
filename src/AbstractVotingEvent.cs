/*
 * Runs a timed chat vote. StartVoting clears earlier ballots, marks the vote active and records
 * the start time. AddVote then accepts at most one ballot per viewer, and only if the subclass
 * accepts its option. Each frame, Update calls Finish once the duration has passed. Finish runs
 * FinishAction when ballots exist and DefaultAction otherwise, while Cancel runs CancelAction.
 * Both clear the active flag and raise VotingFinished, with true for Finish and false for Cancel.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using Sirenix.OdinInspector;

public abstract class AbstractVotingEvent : MonoBehaviour
{
    // ABSTRACT
    public abstract string VotingName { get; }
    public abstract string VotingDescription { get; }
    public abstract string CanceledDescription { get; }
    public abstract string OptionsDescription { get; }
    protected abstract bool validOption(Vote newVote);

    [Button("Try finish action")]
    protected abstract void FinishAction();
    protected abstract void CancelAction();

    // EVENTS
    public event Action<AbstractVotingEvent, bool> VotingFinished;

    protected float TimeToVote
    {
        get
        {
            // A negative value marks the duration as not yet read, so the setting is read on first
            // access and then cached for this object's lifetime.
            if(timeToVote < 0)
            {
                timeToVote = TwitchVotingTimeSetting.Seconds;
            }

            return timeToVote;
        }
    }

    private float timeToVote = -1;

    protected float voteStartingTime;

    #region Properties
    public bool IsVotingActive { get; private set; }
    public bool IsVotingFinished => ElapsedVoteTime >= TimeToVote;
    public float RemainingVoteTime => TimeToVote - ElapsedVoteTime;
    /// <summary>
    /// Before StartVoting runs, voteStartingTime is 0, so this measures time since the game
    /// started.
    /// </summary>
    public float ElapsedVoteTime => Time.time - voteStartingTime;
    #endregion

    protected readonly List<Vote> votes = new List<Vote>();
    /// <summary>
    /// Groups ballots by choice text and takes the largest group. On a tie, the choice cast first
    /// wins, because GroupBy keeps first-seen order and OrderByDescending is stable. For example,
    /// ballots A, B, A give A. First() throws on an empty list, and Finish only calls FinishAction
    /// when at least one ballot exists.
    /// </summary>
    protected string MostVotedOption => votes.GroupBy(t => t.ChoiceString).OrderByDescending(o => o.Count()).Select(g => g.Key).First();

    #region Callbacks

    /// <summary>
    /// Adds a vote to the vote. vote is only added if vote is active and viewer has not already voted.
    /// </summary>
    /// <param name="newVote">The vote.</param>
    public bool AddVote(Vote newVote)
    {
        if (!IsVotingActive || !validVote(newVote)) return false;
        votes.Add(newVote);
        VoteWasAdded(newVote);
        return true;
    }

    private bool validVote(Vote newVote)
    {
        // A viewer's second ballot is rejected even if it names another option. Because of the &&,
        // validOption is not called for duplicates.
        return !votes.Any(v => v.Viewer == newVote.Viewer) && validOption(newVote);
    }

    /// <summary>
    /// Starts the vote.
    /// </summary>
    public void StartVoting()
    {
        beforeVotingStart();
        // The hook runs before ballots are cleared, so it still sees the previous round's votes.
        votes.Clear();
        IsVotingActive = true;
        voteStartingTime = Time.time;
    }

    protected virtual void beforeVotingStart()
    {
    }

    /// <summary>
    /// Cancels the vote and skips its action. Call from anywhere to cancel.
    /// </summary>
    public void Cancel()
    {
        IsVotingActive = false;
        CancelAction();
        VotingFinished?.Invoke(this, false);
    }

    /// <summary>
    /// Finishes the vote when available based on votes.
    /// </summary>
    public void Finish()
    {
        IsVotingActive = false;

        if (votes.Count != 0)
            FinishAction();
        else
            DefaultAction();

        VotingFinished?.Invoke(this, true);
    }

    protected virtual void DefaultAction()
    {
    }

    protected virtual void VoteWasAdded(Vote newVote)
    {
    }
    private void Update()
    {
        // Finish clears IsVotingActive, so it fires once per round until StartVoting is called
        // again.
        if (!IsVotingActive) return;
        if (!IsVotingFinished) return;
        Finish();
    }
    #endregion
}
