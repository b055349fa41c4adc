/*
 * Displays the zombie threat level, shown one higher than the manager's zero-based value. During a
 * wave, each night difficulty increase adds to a temporary offset, tints the text and pulses the
 * red image. When the wave is won the handler is unsubscribed, the offset resets, the colour is
 * restored and the image fades out. GUI state changes just reactivate the display and refresh the
 * text.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ZombieThreatDisplay : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI textField;
    [SerializeField] private Image redImage;
    [SerializeField] private Color nightTextColor;

    private Color oldTextColor;
    private Sprite oldSprite;

    private GUIStateManager guiStateManager;
    private ZombieThreatManager threatManager;
    private RAGameManager gameManager;
    private int tempIncrease;
    
    void Start()
    {
        threatManager = GameObjectSingleton<ZombieThreatManager>.Instance;
        gameManager = RAGameManager.FindInstance();
        guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
        guiStateManager.OnStateChange += OnGuiStateChange;
        // The original sprite and text colour are stored before any night tint, so CleanUpNight
        // can restore the colour.
        oldSprite = redImage.sprite;
        oldTextColor = textField.color;
        OnGuiStateChange(guiStateManager.CurrentState);

        gameManager.WaveStarted += SetupNight;
        gameManager.WaveWon += CleanUpNight;
    }

    void SetupNight(int obj)
    {
        // Subscribing per wave keeps difficulty increases outside a wave from changing the
        // display.
        gameManager.NightDifficultyIncrease += RefreshForNight;
    }

    void CleanUpNight(int obj)
    {
        gameManager.NightDifficultyIncrease -= RefreshForNight;
        // Running tweens are stopped before fading out, so an unfinished pulse does not bring the
        // image back.
        redImage.DOKill();
        tempIncrease = 0;
        textField.color = oldTextColor;
        redImage.DOFade(0,0.1f);
        Refresh();
    }

    private void RefreshForNight()
    {
        tempIncrease ++;
        redImage.DOKill();
        redImage.DOFade(0.5f, 0.25f).SetEase(Ease.InOutExpo).OnComplete(() => redImage.DOFade(1, .75f));
        textField.color = nightTextColor;
        // For example, threat level 3 after two increases shows 3 + 1 + 2 = 6.
        textField.text = (threatManager.ZombieThreatLevel + 1 + tempIncrease).ToString();
    }

    private void OnDestroy()
    {
        if (guiStateManager != null)
        {
            guiStateManager.OnStateChange -= OnGuiStateChange;
        }

        if (gameManager != null)
        {
            gameManager.WaveStarted -= SetupNight;
            gameManager.WaveWon -= CleanUpNight;
        }
    }

    private void OnGuiStateChange(GUIState state)
    {
        gameObject.SetActive(true);
        Refresh();
    }

    public void Refresh(int threat = -1)
    {
        // -1 means use the manager's current level; any other value is displayed plus one, so
        // passing 4 shows 5.
        textField.text = threat == -1 ? (threatManager.ZombieThreatLevel + 1).ToString() : (threat + 1).ToString();
    }
}
