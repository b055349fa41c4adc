/*
 * Shows a bar item on the item feedback display while the domino item has stacks, labelled with
 * the current stack count, and removes it when the stacks reach zero or a wave is won. It listens
 * to the domino logic for stack and activation events and to the game manager for wave wins.
 * Activation only records whether the upgrade is in use, and that value is applied to the upgrade
 * icon when the bar is next created.
 */
using UnityEngine;

public class DominoItemFeedback : MonoBehaviour
{
    [SerializeField] private BaseItemDefinition itemRef;
    
    DominoItemLogic domino;
    RAGameManager gameManager;
    BarItemFeedback dominoFeedback;
    ItemFeedbackManager itemFeedbackManager;

    bool usingUpgrade = false;


    void Start()
    {
        domino = GetComponent<DominoItemLogic>();
        domino.StacksUpdated += UpdateStacks;
		domino.DominoActivated += DominoActivated;
		domino.DominoDeactivated += DominoDeactivated;

		gameManager = RAGameManager.FindInstance();
        gameManager.WaveWon += WaveWon;
    }

    void OnDestroy()
    {
        // Handlers are removed only from sources Start actually found, so an object destroyed
        // before Start ran touches no null reference.
        if (domino != null)
        {
            domino.StacksUpdated -= UpdateStacks;
            domino.DominoActivated -= DominoActivated;
            domino.DominoDeactivated -= DominoDeactivated;
        }
        if (gameManager != null) gameManager.WaveWon -= WaveWon;
    }

    void DominoActivated(bool upgrade)
    {
        usingUpgrade = upgrade;
    }

    void DominoDeactivated()
    {
        usingUpgrade = false;
    }

    void GetReferences()
    {
        if (itemFeedbackManager == null)
            itemFeedbackManager = SingletonLookup.Instance.InstanceOfType<ItemFeedbackManager>();
    }

    void WaveWon(int wave)
    {
        UpdateStacks(0);
    }

    /// <summary>
    /// A count of zero removes the bar. Any other count creates the bar on first use and sets its
    /// label, so 3 stacks shows "x3".
    /// </summary>
    void UpdateStacks(int stacks)
    {
        if (stacks == 0)
        {
            RemoveFeedback();
            return;
        }

        GetReferences();

        if (dominoFeedback == null)
        {
            dominoFeedback = itemFeedbackManager.PlaceBarFeedback(itemRef.Icon, 0f) as BarItemFeedback;
            dominoFeedback.SetTextFieldActive(true);
            // The upgrade icon is set only when the bar is created, so a later activation change
            // shows only on a bar created after it.
            dominoFeedback.SetUpgradeIconActive(usingUpgrade);
        }

        dominoFeedback.SetText($"x{stacks}");
    }

    void RemoveFeedback()
    {
        GetReferences();

        if (dominoFeedback != null)
            itemFeedbackManager.RemoveBarFeedback(dominoFeedback);

        dominoFeedback = null;
    }
}
