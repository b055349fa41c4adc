/*
 * Drives an expandable settings panel with two pages, main and Twitch, each made of canvas groups
 * that fade in or out. Opening the panel always shows the main page. The UICancel button goes back
 * from the Twitch page to the main page, or closes the panel when the main page is showing. Each
 * page switch asks a SelectButtonOnPanelChange component, if one is present, to reselect a button.
 */
using DG.Tweening;
using UnityEngine;

public class SettingsMenu : AbstractExpandablePanelWithBackground
{
    [SerializeField]
    private CanvasGroup[] mainSettingsCanvases;

    [SerializeField]
    private CanvasGroup[] twitchSettingsCanvases;

    private InputInformation inputInformation;

    protected override void Start()
    {
        base.Start();
        inputInformation = GameObjectSingleton<InputInformation>.Instance;
        // The panel starts collapsed.
        ForceState(false);
    }

    public void Toggle()
    {
        ForceState(!IsExpanded);
    }

    public void ForceState(bool state)
    {
        SetPanelExpanded(state);

        if (state)
        {
            ShowMainSettings();
        }
    }

    private void Update()
    {
        // Polled every frame while the component is enabled, so cancel also runs on an already
        // collapsed panel and simply collapses it again.
        if (inputInformation.GetButtonDown("UICancel"))
        {
            HandleBackButton();
        }
    }

    public void ShowTwitchSettings()
    {
        SetCanvasEnabled(twitchSettingsCanvases, true);
        SetCanvasEnabled(mainSettingsCanvases, false);
        twitchSettingsActive = true;

        ForceRefreshButtonSelection();
    }

    public void ShowMainSettings()
    {
        SetCanvasEnabled(twitchSettingsCanvases, false);
        SetCanvasEnabled(mainSettingsCanvases, true);
        twitchSettingsActive = false;

        ForceRefreshButtonSelection();
    }


    private void ForceRefreshButtonSelection()
    {
        var selectButtonOnPanelChange = GetComponent<SelectButtonOnPanelChange>();
        if (selectButtonOnPanelChange != null)
        {
            selectButtonOnPanelChange.OnOpenStateChanged(true);
        }
    }

    private void SetCanvasEnabled(CanvasGroup[] canvases, bool visible)
    {
        foreach (var canvas in canvases)
        {
            // Stops any fade still running on this group so that it doesn't fight the new one.
            canvas.DOKill();
            // SetUpdate(true) runs the fade on unscaled time, so it still finishes while
            // Time.timeScale is 0.
            canvas.DOFade(visible ? 1 : 0, .5f).SetEase(Ease.InOutSine).SetUpdate(true);
            // Interaction switches at once and does not wait for the half-second fade, so hidden
            // pages stop taking clicks immediately.
            canvas.interactable = visible;
            canvas.blocksRaycasts = visible;
        }
    }

    /// <summary>
    /// True while the Twitch page is shown; HandleBackButton uses it to decide between going back a
    /// page and closing.
    /// </summary>
    private bool twitchSettingsActive;

    public void HandleBackButton()
    {
        if (twitchSettingsActive)
        {
            ShowMainSettings();
            return;
        }

        ForceState(false);
    }
}
