/*
 * Links a Toggle to the static Active flag for Twitch integration, saved as 1 or 0 with off as the
 * default. It also fades in and enables a CanvasGroup of extra settings while on.
 */
using DG.Tweening;
using static ZENRIVAN.SaveX.SaveFactory;
using UnityEngine;
using UnityEngine.UI;

public class TwitchSetting : MonoBehaviour
{
    private readonly string saveKey = "useTwitchIntegration";
    public static bool Active;

    [SerializeField] private CanvasGroup extraCanvas;
    private Toggle toggle;

    private void Awake()
    {
        setupToogle();
    }

    private void setupToogle()
    {
        toggle = GetComponent<Toggle>();

        // isOn is set before the listener exists, so the explicit updateState below syncs the
        // canvas, the flag and the save regardless of the toggle's starting state.
        if (checkTargetIndicatorState())
            toggle.isOn = true;
        if (toggle != null) toggle.onValueChanged.AddListener(updateState);

        updateState(checkTargetIndicatorState());
    }

    private void updateState(bool value)
    {
        CryptedSaveFile.SetInt(saveKey, value ? 1 : 0);

        // Killing the running fade lets quick toggling restart the 0.25 s fade from the current
        // alpha.
        extraCanvas.DOKill();
        extraCanvas.DOFade(value ? 1 : 0, 0.25f).SetEase(Ease.InOutSine);
        // Interaction and raycast blocking switch at once, without waiting for the fade.
        extraCanvas.interactable = value;
        extraCanvas.blocksRaycasts = value;

        Active = value;
    }

    private bool checkTargetIndicatorState()
    {
        return CryptedSaveFile.GetInt(saveKey, 0) == 1;
    }
}
