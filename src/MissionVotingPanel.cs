/*
 * Blocks input on the mission cards while a vote runs. It listens to VotingManager's start and
 * finish events and toggles the card canvas group's interactable and raycast flags, starting out
 * unblocked.
 */
using UnityEngine;

public class MissionVotingPanel : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup cardsCanvas;

    private VotingManager votingManager;

    private void Start()
    {
        // A VotingManager must exist in the scene by Start, since it is subscribed to without a
        // null check.
        votingManager = FindObjectOfType<VotingManager>();
        votingManager.StartedVotingEvent += StartedVotingEvent;
        votingManager.FinishedVotingEvent += FinishedVotingEvent;

        SetCanvasBlock(false);
    }

    private void OnDestroy()
    {
        if (votingManager != null)
        {
            votingManager.StartedVotingEvent -= StartedVotingEvent;
            votingManager.FinishedVotingEvent -= FinishedVotingEvent;
        }
    }

    private void StartedVotingEvent(AbstractVotingEvent _event)
    {
        SetCanvasBlock(true);
    }

    private void FinishedVotingEvent(AbstractVotingEvent _event, bool success)
    {
        SetCanvasBlock(false);
    }

    private void SetCanvasBlock(bool blocking)
    {
        cardsCanvas.interactable = !blocking;
        cardsCanvas.blocksRaycasts = !blocking;
    }
}
