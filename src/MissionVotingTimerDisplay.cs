/*
 * Replaces a localized label with a live countdown while a mission vote is in progress. On a
 * MissionVotingEvent it disables the I2 Localize component so that component does not overwrite
 * the text, and a coroutine then rewrites the label every second. When any vote finishes, the
 * coroutine is stopped and the localized term is restored.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class MissionVotingTimerDisplay : MonoBehaviour
{
    private TextMeshProUGUI textField;
    private VotingManager votingManager;
    private I2.Loc.Localize locaComponent;
    private MissionVotingEvent currentEvent;

    private Coroutine coroutine;

    private void Start()
    {
        textField = GetComponent<TextMeshProUGUI>();
        locaComponent = GetComponent<I2.Loc.Localize>();
        votingManager = FindObjectOfType<VotingManager>();
        votingManager.StartedVotingEvent += StartedVotingEvent;
        votingManager.FinishedVotingEvent += FinishedVotingEvent;
    }

    private void OnDestroy()
    {
        if (votingManager != null)
        {
            votingManager.StartedVotingEvent -= StartedVotingEvent;
            votingManager.FinishedVotingEvent -= FinishedVotingEvent;
        }
    }

    private void StartedVotingEvent(AbstractVotingEvent obj)
    {
        var castedObj = obj as MissionVotingEvent;
        if(castedObj == null)
        {
            // Votes of other kinds leave the label unchanged.
            return;
        }

        locaComponent.enabled = false;
        currentEvent = castedObj;          
        coroutine = StartCoroutine(Routine());
    }

    private void FinishedVotingEvent(AbstractVotingEvent arg1, bool arg2)
    {
        if(coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        ReturnNormalText();
    }

    private IEnumerator Routine()
    {
        // The wait object is reused on each loop. The text refreshes once a second and shows
        // RemainingVoteTime rounded, so 12.6 becomes 13.
        var secondDelay = new WaitForSeconds(1f);
        while(true)
        {
            if(currentEvent == null)
            {
                ReturnNormalText();
                yield break;
            }
            var formattedTime = string.Format(Loca.Get("weapon_stats/stat_seconds"), Mathf.Round(currentEvent.RemainingVoteTime));
            textField.text = string.Format(Loca.Get("Twitch/twitch_voting_in_progress"), formattedTime).ToUpper();
            yield return secondDelay;
        }
    }

    private void ReturnNormalText()
    {
        locaComponent.enabled = true;
        // Writes the term's text by hand after the component is enabled again, in upper case to
        // match the countdown.
        textField.text = Loca.Get(locaComponent.Term).ToUpper();
    }
}
