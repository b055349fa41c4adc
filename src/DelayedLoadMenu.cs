/*
 * Loads the main menu after the set delay or on the first key press. With useSelfLoading off, only
 * a call to StartLoading loads it.
 */
using System.Collections;
using Steamworks;
using UnityEngine;

public sealed class DelayedLoadMenu : MonoBehaviour
{
    [SerializeField] private float delay;

    [SerializeField] private bool useSelfLoading = true;

    private bool isLoading;

    IEnumerator Start()
    {
        if (!useSelfLoading) yield break;

        yield return new WaitForSeconds(delay);

        MainMenuLoader.LoadMainMenu();
    }

    private void Update()
    {
        if (!useSelfLoading) return;
        // isLoading makes a key press start a load only once.
        if (isLoading) return;
        if (!Input.anyKeyDown) return;

        isLoading = true;

        StartLoading();
    }

    public void StartLoading()
    {
        MainMenuLoader.LoadMainMenu();
    }

   
}
