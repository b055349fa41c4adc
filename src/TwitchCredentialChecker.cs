/*
 * Tests the Twitch user name and key entered in the settings and colours a status image with a
 * localized result. StartChecking asks ViewerNamePuller for the user's viewers, then connects a
 * TwitchIRC instance (reusing one in the scene or creating a temporary one) and compares the
 * nickname the server accepts with TwitchUserNameSetting.UserId. A 5 second timer marks the check
 * as failed if no match arrived. Editing either input field resets the display and allows a new
 * check.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TwitchCredentialChecker : MonoBehaviour
{
    [SerializeField] private Color baseColor;
    /// <summary>
    /// Set by SetLoading and cleared by success, failure or an edit, so one check runs at a time.
    /// </summary>
    private bool checkInProgress;
    [SerializeField] private Color failColor;
    [SerializeField] private Image imageField;
    [SerializeField] private TMP_InputField keyEntry;
    [SerializeField] private Color successColor;
    [SerializeField] private TextMeshProUGUI textField;
    [SerializeField] private TMP_InputField userNameEntry;

    private void Start()
    {
        SetDefault();
        userNameEntry.onValueChanged.AddListener(ValuesChanged);
        keyEntry.onValueChanged.AddListener(ValuesChanged);
    }

    private void ValuesChanged(string newValue)
    {
        checkInProgress = false;

        SetDefault();
    }

    public void StartChecking()
    {
        if (checkInProgress)
            return;

        SetLoading();

        var challenge = ViewerNamePuller.PullViewerNames(TwitchUserNameSetting.UserId);

        // A null result from the viewer request fails the check before any IRC connection is made.
        if (challenge == null)
        {
            SetFailure();
            return;
        }

        var irc = FindObjectOfType<TwitchIRC>();

        // Only an IRC object created here is destroyed afterwards; one already in the scene is
        // left running.
        var created = false;
        if (irc == null)
        {
            irc = new GameObject().AddComponent<TwitchIRC>();
            created = true;
        }

        var success = false;
        // Declared before assignment so the lambda can unsubscribe itself on its first call.
        Action<string> onConnectionAccepted = null;
        onConnectionAccepted = actualNickname =>
        {
            irc.ConnectionAccepted -= onConnectionAccepted;
            DOVirtual.DelayedCall(0.1f, () =>
            {
                // The UserId getter lowercases the stored name, so the accepted nickname must
                // match in lower case.
                if (actualNickname == TwitchUserNameSetting.UserId)
                {
                    // success is shared with the timeout callback below, which uses it to skip the
                    // failure state.
                    success = true;
                    SetSuccess();
                }
                else
                {
                    SetFailure();
                }

                if (created)
                    Destroy(irc.gameObject);
            });
        };
        irc.ConnectionAccepted += onConnectionAccepted;

        irc.StartIRC();


        DOVirtual.DelayedCall(5, () =>
        {
            // Removing the handler here stops a late connection from changing the result after the
            // timeout.
            irc.ConnectionAccepted -= onConnectionAccepted;
            if (success) return;

            SetFailure();

            // Unity's null check is also true for an object already destroyed on the success path,
            // so it is not destroyed twice.
            if (created && irc != null)
                Destroy(irc.gameObject);
        });
    }

    private void SetDefault()
    {
        textField.text = Loca.Get("Twitch/twitch_test_button");
        imageField.color = baseColor;
    }

    private void SetLoading()
    {
        textField.text = Loca.Get("loading");
        imageField.color = baseColor;
        checkInProgress = true;
    }

    public void SetSuccess()
    {
        textField.text = Loca.Get("Twitch/twitch_test_success");
        imageField.color = successColor;
        checkInProgress = false;
    }

    public void SetFailure()
    {
        textField.text = Loca.Get("Twitch/twitch_test_fail");
        imageField.color = failColor;
        checkInProgress = false;
    }
}
