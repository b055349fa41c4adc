/*
 * Base class for buttons that start a rewarded TV watch through the scene's PartsAndScrapTvWatcher
 * and then hide themselves. Subclasses supply the caller id, the action after a completed watch,
 * and the rule for hiding. Update polls that rule every frame to show or hide
 * representationToActivate. On each enable the click listener is rebuilt and a coroutine cycles
 * the reward display, swapping between the parts and scrap icons every two seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public abstract class AbstractTvWatcherButton : MonoBehaviour
{
    [SerializeField] private Text amountText;
    [SerializeField] private Image partsIcon;
    [SerializeField] private GameObject representationToActivate;
    [SerializeField] private Image scrapIcon;

    private PartsAndScrapTvWatcher tvWatcher;
    protected Button button;

    protected abstract string callerId();
    protected abstract void watchingComplete();
    protected abstract bool shouldHide();

    private void Awake()
    {
        // Taken from the children, so the Button can sit below this object. Subclasses reach it
        // through the protected field.
        button = GetComponentInChildren<Button>();
    }
    protected virtual void OnEnable()
    {
        // The watcher is looked up only once and reused on later enables.
        if (tvWatcher == null)
            tvWatcher = FindObjectOfType<PartsAndScrapTvWatcher>();

        registerButtonEvent();
        StartCoroutine(rewardDisplayLoop());
    }

    IEnumerator rewardDisplayLoop()
    {
        //hide everything for one frame
        partsIcon.enabled = amountText.enabled = scrapIcon.enabled = false;
        // After the hidden frame, the scrap icon and the amount text come back while the parts
        // icon stays off.
        yield return null;

        scrapIcon.enabled = amountText.enabled = true;

        var wait = new WaitForSeconds(2);

        bool showScrap = true;
        while (true)
        {
            // Read on every cycle so the text follows the current rewarded amount; with 1 part the
            // text reads "+1".
            GameBalance.GameEconomyAmount amount = tvWatcher.RewardedAmount();
            amountText.text = "+" + amount.Parts;

            yield return wait;

            // The icons alternate only when the parts amount is positive; otherwise the scrap icon
            // is shown alone.
            if (amount.Parts > 0)
            {
                showScrap = !showScrap;
                partsIcon.enabled = !showScrap;
                scrapIcon.enabled = showScrap;
            }
            else
            {
                partsIcon.enabled = false;
                scrapIcon.enabled = true;
            }
        }
    }

    private void registerButtonEvent()
    {
        // Clearing the listeners first keeps repeated enables from stacking click handlers, so one
        // click starts one watch.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() =>
        {
            tvWatcher.StartWatchTV(callerId(), watchCallback);
        });
    }

    /// <summary>
    /// Runs only after a completed watch. It hides the button first and then lets the subclass
    /// record the watch.
    /// </summary>
    private void watchCallback()
    {
        hideMe();
        watchingComplete();
    }

    protected void hideMe()
    {
        representationToActivate.SetActive(false);
    }

    protected void show()
    {
        representationToActivate.SetActive(true);
    }

    private void Update()
    {
        if (shouldHide())
        {
            hideMe();
        }
        else
        {
            show();
        }
    }
}
