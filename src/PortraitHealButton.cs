/*
 * Lets the player trigger a heal on a portrait's character by pressing a configured input while
 * the pointer is over this portrait element. Pointer and deselect events keep a hover flag up to
 * date. Start caches the portrait, the input source and the ClickerUsable whose meta id matches
 * healerId. Each frame, Update checks a chain of guards and then points SurvivorHealer at the
 * character and force-clicks the usable at the character's position.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public class PortraitHealButton : MonoBehaviour, IDeselectHandler, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private string healerId = "single_heal";
    [SerializeField] private RewiredButtonKey buttonKey; 
    
    private ClickerUsable healUsable;
    private CharacterPortrait characterPortrait;
    private InputInformation inputInformation;
    private RAGameManager gameManager;
    /// <summary>
    /// Set on pointer enter and cleared on pointer exit or deselect. Update does nothing while it
    /// is false.
    /// </summary>
    private bool mouseOver;
    private WorldMouseClicker worldMouseClicker;
    private string buttonKeyString;
    
    public void OnDeselect(BaseEventData eventData)
    {
        mouseOver = false;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        mouseOver = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        mouseOver = false;
    }

    private void Start()
    {
        buttonKeyString = buttonKey.ToString();
        characterPortrait = GetComponentInParent<CharacterPortrait>();
        worldMouseClicker = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<WorldMouseClicker>();
        inputInformation = GameObjectSingleton<InputInformation>.Instance;
        gameManager = RAGameManager.FindInstance();
        
        // Takes the first Usable in the scene whose Meta.id equals healerId. If there is no match,
        // or the match is not a ClickerUsable, healUsable stays null and Update never heals.
        Usable typedUsable = FindObjectsOfType<Usable>().FirstOrDefault(t => t.Meta.id == healerId);
        healUsable = typedUsable as ClickerUsable;
    }

    private void UsableDeselected()
    {
        healUsable = null;
    }

    private void Update()
    {
        if (!mouseOver)
            return;

        // Heals are only triggered while a wave is running.
        if (!gameManager.WaveInfo.IsWaveRunning)
            return;
        
        if (healUsable == null)
            return;
        if (worldMouseClicker == null)
            return;
        
        if (!inputInformation.GetButtonDown(buttonKeyString, false))
            return;
        
        CharacterBehaviour characterReference = characterPortrait.CharacterReference;
        
        if (characterReference == null)
            return;
        // Characters that are completely damaged are skipped.
        if (characterReference.IsCompletelyDamaged)
            return;
        
        SurvivorHealer survivorHealer = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorHealer>();

        // Setting the forced target before ForceClick makes the healer aim at this portrait's
        // character instead of choosing its own target.
        if (survivorHealer != null)
        {
           survivorHealer.ForcedNextTarget = characterReference; 
        }
        healUsable.ForceClick(characterReference.Position);
    }
    
}
