/*
 * TV watch button limited by a cooldown. The time of the last completed watch is stored in the
 * save file as UTC ticks. Until the ScriptableDuration has elapsed since then, the button stays
 * disabled and shows a minutes:seconds countdown. Extra objects are shown once watching is allowed
 * again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ZENRIVAN.SaveX;
public class TimeBasedWatcherButton : AbstractTvWatcherButton
{
    private const string persistencyKey = "last_timed_watcher_button_time"; 

    [SerializeField] string buttonId;
    [SerializeField] private Text coolDownTime;
    [SerializeField] private ScriptableDuration timeSpan;
    [SerializeField] private GameObject[] additionalObjectsToActivateWhenAvailable;

    /// <summary>
    /// A missing saved value defaults to 0, which counts as finished, so the first watch is
    /// allowed.
    /// </summary>
    bool AllowedToWatchTv => timeSpan.DurationFinished(SaveFactory.SaveFile.GetLong(persistencyKey, 0));

    private void Start()
    {
        setVisibilityOfAdditionalObjects(AllowedToWatchTv);
    }

    private void setVisibilityOfAdditionalObjects(bool visible)
    {
        foreach (var elem in additionalObjectsToActivateWhenAvailable)
        {
            elem.SetActive(visible);
        }
    }

    private void Update()
    {
        if (!AllowedToWatchTv)
        {
            // Disabling the Button component blocks clicks during the cooldown.
            button.enabled = false;
            this.coolDownTime.gameObject.SetActive(true);
            var timeSpan = TimeSpan.FromSeconds(this.timeSpan.RemainingSeconds(SaveFactory.SaveFile.GetLong(persistencyKey, 0)));
            // Shows the minutes and seconds of the remaining time; 125 seconds reads "02:05".
            string coolDownTime = string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
            this.coolDownTime.text = coolDownTime;
        }
        else
        {
            coolDownTime.gameObject.SetActive(false);
            button.enabled = true;
            setVisibilityOfAdditionalObjects(true);
        }
    }

    protected override string callerId()
    {
        return "timebased";
    }

    protected override  void watchingComplete()
    {
        // Saved at once so the cooldown survives a restart.
        SaveFactory.SaveFile.SetLong(persistencyKey, ScriptableDuration.NowTicks);
        SaveFactory.SaveFile.Save();

        setVisibilityOfAdditionalObjects(AllowedToWatchTv);
    }

    protected override bool shouldHide()
    {
        return !AllowedToWatchTv;
    }
}
