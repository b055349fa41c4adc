/*
 * Lists every tutorial page from the assigned list as index entries. The panel opens with a scale
 * and fade animation and closes on the UICancel button. OpenAndShowTutorials rebuilds the entries
 * before each opening, and Start closes the panel instantly so it begins hidden.
 */
using DG.Tweening;
using Rewired;
using System;
using UnityEngine;

public class TutorialIndexPanel : AbstractInventoryPanel
{
    [SerializeField] CanvasGroup background;
    [SerializeField] Transform scaleTransform;
    [SerializeField] TutorialList tutorialList;

    public override void GetInfoBubble()
    {
    }

    public void OpenAndShowTutorials()
    {
        // Clearing first keeps entries from piling up across repeated openings.
        CleanUpAllChildren();
        PopulateWithItems();
        OpenPanel();
    }

    protected override void Start()
    {
        base.Start();
        inputInformation = GameObjectSingleton<InputInformation>.Instance;
        ClosePanel(true);
    }

    public override void PopulateWithItems()
    {
        foreach (TutorialPage tutorial in tutorialList.Objects<TutorialPage>())
        {
            TutorialIndexBubble selectableIcon = Instantiate(itemPrefab, Vector3.zero, Quaternion.identity, content) as TutorialIndexBubble;

            selectableIcon.ApplyTutorial(tutorial);

            spawnedItems.Add(selectableIcon);
        }

        // Navigation is built after all entries exist, so it links the full set.
        SetupUnityNavigation();
    }

    public override void DisplayBubbleForHighlightedItem()
    {
    }

    protected override void AnimatePanel(bool expand, Ease ease, float duration, Action callback)
    {
        if (expand)
        {
            // The object is activated before expanding so the tweens can run. It is deactivated
            // only in the closing tween's completion callback.
            SetGameObjectActive(true);
        }

        if (CancelButton != null)
        {
            CancelButton.gameObject.SetActive(expand);
        }

        background.blocksRaycasts = expand;
        background.interactable = expand;

        // Both axes go to 1 when opening and to 0 when closing. The same value drives the
        // background alpha, so the panel grows from nothing while it fades in.
        int x = expand ? 1 : 0;
        int y = expand ? 1 : 0;

        // Killing running tweens first stops an unfinished open or close from competing with the
        // new one. For example, an old completion would otherwise hide the panel after it reopens.
        scaleTransform.DOKill();
        scaleTransform.DOScale(new Vector3(x, y, 1), duration).SetEase(ease).SetUpdate(true).OnComplete(() =>
        {
            if (!expand)
            {
                gameObject.SetActive(false);
            }

            callback?.Invoke();
        });

        background.DOKill();
        background.DOFade(x, duration).SetEase(ease).SetUpdate(true);

        // The open-state event fires when the animation starts, not when it completes.
        OpenStateEvent(expand);
    }

    public override void ClosePanel(bool instant = false)
    {
        base.ClosePanel(instant);
        SetPanelExpanded(false, instant);
    }

	private void Update()
	{
		if (inputInformation.GetButtonDown("UICancel"))
		{
			ClosePanel();
		}
    }
}
