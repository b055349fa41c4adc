/*
 * Runs a sequence of tutorial screens once per save. The ID keys a value in the save file that
 * becomes "Done" when the tutorial ends, and a finished tutorial destroys itself in Start.
 * Starting blocks the pause menu, optionally pauses the game, plays tutorial music and shows the
 * first screen. Next advances the current screen's speech bubble and then the screen. Ending
 * restores music and pausing, invokes OnTutorialEnd, saves completion and destroys the object.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;


public class Tutorial : MonoBehaviour
{
	[ValidateInput("IdIsUnique", "ID has to be unique", InfoMessageType.Error)]
	[SerializeField]
	private string _id;

	public string ID
	{
	    get
	    {
	        return _id;
	    }
	}

	[SerializeField]
    private TutorialScreenEvent[] tutorialScreens;
    [SerializeField]
    private bool doPause;
    [SerializeField]
    private bool autoStart;
    private PauseManager pauseManager;
    private int index;
    private MusicManager musicManager;
    private PauseMenu pauseMenu;
    [SerializeField]
    private UnityEvent OnTutorialEnd = null;

    [Button]
    public void ResetTutorial()
    {
	    // Clearing the stored value lets the tutorial run again the next time it starts.
	    ZENRIVAN.SaveX.SaveFactory.CryptedSaveFile.SetString(_id,"");
	    ZENRIVAN.SaveX.SaveFactory.CryptedSaveFile.Save();
    }

    void Start()
    {
	    musicManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<MusicManager>();
        pauseManager = GameObjectSingleton<PauseManager>.Instance;
	    pauseMenu = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<PauseMenu>();
        if (ZENRIVAN.SaveX.SaveFactory.CryptedSaveFile.GetString(_id, "") == "Done")
        {
	        destroyMyself();
	        return;
        }

        if (autoStart)
        {
            DOVirtual.DelayedCall(0.5f, () => StartTutorial());

        }
    }

    private void showTutorialScreen(int index)
    {
        resetScreens();
        // Every screen is hidden first, so only the indexed screen is active before its event
        // runs.
        tutorialScreens[index].tutorialScreen.SetActive(true);
        tutorialScreens[index].UnityEvent.Invoke();
    }

    private void resetScreens()
    {
        foreach (var tutorialScreen in tutorialScreens)
        {
            tutorialScreen.tutorialScreen.SetActive(false);
        }
    }

    public void StartTutorial()
    {
	    pauseMenu.PauseAllowed = false;
	    if (ZENRIVAN.SaveX.SaveFactory.CryptedSaveFile.GetString(_id,"") == "Done")
	    {
		    destroyMyself();
		    return;
	    }
        if (doPause)
        {
            pauseManager.SetPaused(true);
        }
        index = 0;

        musicManager.PlayTutorialMusic();
        showTutorialScreen(index);
    }

    /// <summary>
    /// If the bubble's last text is fully shown, nextText marks it finished and this same call
    /// moves to the next screen, so one press both closes the bubble and advances. If the bubble
    /// was already finished, only the screen advances.
    /// </summary>
    public void Next()
    {
        if (tutorialScreens[index].SpeechBubble.BubbleFinished == false)
        {
            tutorialScreens[index].SpeechBubble.nextText();
        }

        if (tutorialScreens[index].SpeechBubble.BubbleFinished)
        {
            index++;
            if (index > tutorialScreens.Length - 1)
            {
                EndTutorial();
                return;
            }
            showTutorialScreen(index);
        }



    }

    private void EndTutorial()
    {
	    pauseMenu.PauseAllowed = true;
	    OnTutorialEnd.Invoke();
	    musicManager.PlayRoundNormalMusic(0);
        resetScreens();
	    ZENRIVAN.SaveX.SaveFactory.CryptedSaveFile.SetString(_id, "Done");
	    ZENRIVAN.SaveX.SaveFactory.CryptedSaveFile.Save();
        if (doPause)
        {
            pauseManager.SetPaused(false);
        }

	    destroyMyself();
	}

    private void destroyMyself()
    {
	    Destroy(gameObject);
    }


}
