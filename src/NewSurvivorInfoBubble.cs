/*
 * Points a bubble at the portrait of each survivor added during a game. The bubble collapses after
 * a timeout, or as soon as the pointer enters it. The survivor event is subscribed in Awake and
 * released in OnDestroy.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class NewSurvivorInfoBubble : AbstractInfoBubble, IPointerEnterHandler
{
    [SerializeField]
    private float bubbleStayDuration;

    private SurvivorManager survivorManager;
    private CharacterPanel characterPanel;
    private GUIStateManager guiStateManager;

    private Tween timeOutTween;
    
    protected override void Awake()
    {
        base.Awake();

        characterPanel = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<CharacterPanel>();
        guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;

        survivorManager = GameObjectSingleton<SurvivorManager>.Instance;
        survivorManager.SurvivorAdded += SurvivorAdded;
    }

    private void OnDestroy()
    {
        if(survivorManager != null)
            survivorManager.SurvivorAdded -= SurvivorAdded;
    }

    /// <summary>
    /// Once a timeout has been started, hovering kills it and collapses the bubble at once.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (timeOutTween != null)
        {
            timeOutTween.Kill();
            SetPanelExpanded(false, false);
        }
    }
    
    private void SurvivorAdded(CharacterBehaviour character)
    {
        // Only reacts while in the game GUI state, and only once the character panel holds at
        // least one portrait.
        if (guiStateManager.CurrentState != GUIState.Game)
            return;

        if (characterPanel.SpawnedItems == null)
            return;

        if (characterPanel.SpawnedItems.Count == 0)
            return;

        //We need to wait for the character panel to add all the items
        DOVirtual.DelayedCall(0.1f, () =>
        {
            // Matches on the portrait's character reference; if nothing matches after the delay,
            // the bubble is left without a target.
            var relevantCharacter = characterPanel.SpawnedItems.FirstOrDefault(t => (t as CharacterPortrait).CharacterReference == character) as CharacterPortrait;
            
            if (relevantCharacter == null)
                return;

            SetTarget(relevantCharacter.bubbleAnchorPoint.position);
        });
    }
    
    public override void ApplyCachedInformation()
    {
        timeOutTween?.Kill();
        timeOutTween = DOVirtual.DelayedCall(bubbleStayDuration, () =>
        {
            SetPanelExpanded(false, false);
        });
    }

}
