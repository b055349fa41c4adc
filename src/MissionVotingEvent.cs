using System.Linq;
using UnityEngine;

/// <summary>
/// Lets the Twitch chat pick the day's mission. When the mission selection opens while the Twitch integration and its
/// mission voting are on, viewers vote "!vote &lt;card number&gt;" (cards counted from 1, left to right) until the
/// voting time is up; the most voted card is then selected as if the player had picked it. Without votes the player
/// picks. Leaving the mission selection cancels a running vote.
/// </summary>
public class MissionVotingEvent : AbstractVotingEvent
{
    [SerializeField]
    private MissionsPanel missionsPanel;

    private VotingManager votingManager;
    private GUIStateManager guiStateManager;

    public override string VotingName => "Mission vote";
    public override string VotingDescription => $"Choose the next mission! Voting ends in {Mathf.RoundToInt(TimeToVote)} seconds.";
    public override string CanceledDescription => "The mission vote was canceled.";
    public override string OptionsDescription =>
        "Type !vote and a number: " + string.Join(", ", Cards.Select((card, i) => $"{i + 1} = {card.Mission.Name}"));

    private AbstractMissionCard[] Cards => missionsPanel.SpawnedItems.OfType<AbstractMissionCard>().ToArray();

    private void Start()
    {
        votingManager = FindObjectOfType<VotingManager>();
        guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
        guiStateManager.OnStateChange += OnStateChange;
    }

    private void OnDestroy()
    {
        if (guiStateManager != null)
        {
            guiStateManager.OnStateChange -= OnStateChange;
        }
    }

    private void OnStateChange(GUIState state)
    {
        if (state == GUIState.MissionSelect)
        {
            if (TwitchSetting.Active && TwitchUseMissionVotingSetting.Active)
            {
                votingManager.StartVoting(this);
            }
        }
        else if (IsVotingActive)
        {
            Cancel();
        }
    }

    protected override bool validOption(Vote newVote)
    {
        return cardForChoice(newVote.ChoiceString) != null;
    }

    private AbstractMissionCard cardForChoice(string choice)
    {
        var cards = Cards;
        if (!int.TryParse(choice, out var number) || number < 1 || number > cards.Length)
        {
            return null;
        }

        var card = cards[number - 1];
        return card.Disabled ? null : card;
    }

    protected override void VoteWasAdded(Vote newVote)
    {
        var card = cardForChoice(newVote.ChoiceString) as MissionCard;
        if (card != null)
        {
            card.SetVotes(card.Votes + 1);
        }
    }

    protected override void FinishAction()
    {
        cardForChoice(MostVotedOption).Select();
    }

    protected override void CancelAction()
    {
        foreach (var card in Cards.OfType<MissionCard>())
        {
            card.SetVotes(0);
        }
    }
}
