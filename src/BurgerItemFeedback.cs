/*
 * When the truck arrives at base, shows pop-ups one at a time over surviving team members whose
 * max health rises after a won wave. OnEnable looks up the survivor manager and the truck and
 * subscribes to the truck's arrival. On arrival, the alive survivors are copied and a delay starts
 * that grows with their number. ShowRandomFeedback then takes one random survivor from the copy
 * per call and schedules itself again after delayBetweenFeedbacks until the copy is empty.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BurgerItemFeedback : MonoBehaviour
{
    #region VARIABLES ================================================================
    [SerializeField]
    private float initialDelay;
    /// <summary>
    /// Added once per survivor to the first delay. For example, initialDelay 1, 0.2 per survivor
    /// and 5 survivors give 2 s before the first pop-up.
    /// </summary>
    [SerializeField]
    private float initialDelayPerSurvivor;
    [SerializeField]
    private float delayBetweenFeedbacks;

    [SerializeField] private BaseItemDefinition itemRef;
    [SerializeField] private float feedbackShowTime;

    private SurvivorTruck truck;
    private SurvivorManager survivorManager;

    private ItemFeedbackManager itemFeedbackManager;

    private List<CharacterBehaviour> cachedSurvivors;
    #endregion ===========================================================================

    #region MONOBEHAVIOUR ================================================================
    private void OnEnable()
    {
        survivorManager = SingletonLookup.Instance.InstanceOfType<SurvivorManager>();
        truck = SingletonLookup.Instance.InstanceOfType<SurvivorTruck>();

        truck.OnArrivedAtBase += OnArrivedAtBase;
    }

    private void OnDisable()
    {
        if (truck != null)
        {
            truck.OnArrivedAtBase -= OnArrivedAtBase;
        }
    }
    #endregion ===========================================================================

    #region METHODES ================================================================
    private void OnArrivedAtBase()
    {
        // The feedback manager is looked up again on every arrival.
        itemFeedbackManager = SingletonLookup.Instance.InstanceOfType<ItemFeedbackManager>();
        // A copy, so removing survivors below never touches the manager's own list.
        cachedSurvivors = new List<CharacterBehaviour>(survivorManager.AliveSurvivorsInTeam);

        if (cachedSurvivors == null)
        {
            return;
        }
        if (cachedSurvivors.Count == 0)
        {
            return;
        }

        DOVirtual.DelayedCall(initialDelay + (initialDelayPerSurvivor * cachedSurvivors.Count), 
            () => { ShowRandomFeedback(); });
    }

    private void ShowRandomFeedback()
    {
        if (cachedSurvivors.Count == 0)
        {
            return;
        }

        int randomSurvivorIndex = Random.Range(0, cachedSurvivors.Count);
        CharacterBehaviour randomCharacter = cachedSurvivors[randomSurvivorIndex];
        // Removal keeps any survivor from getting two pop-ups, and the empty list ends the chain.
        cachedSurvivors.Remove(randomCharacter);

        IncreaseMaxHealthOnWaveWon increaseMaxHealthOnWaveWon = randomCharacter.GetComponent<IncreaseMaxHealthOnWaveWon>();
        if (increaseMaxHealthOnWaveWon == null)
        {
            // Moves straight on to the next survivor, so those still in the list still get their
            // pop-up on this arrival.
            ShowRandomFeedback();
            return;
        }
        if (increaseMaxHealthOnWaveWon.HealthToIncrease <= 0)
        {
            ShowRandomFeedback();
            return;
        }

        AbstractItemFeedback feedback = itemFeedbackManager.PlaceWorldFeedbackOnCharacterCenter(itemRef.Icon, feedbackShowTime, randomCharacter.transform, false);
        feedback.SetTextFieldActive(true);
        // The text is the localized "additional_number" pattern, filled with the health increase.
        feedback.SetText(string.Format(Loca.Get("additional_number"), increaseMaxHealthOnWaveWon.HealthToIncrease));

        DOVirtual.DelayedCall(delayBetweenFeedbacks, () =>
         {
             ShowRandomFeedback();
         });
    }
    #endregion ===========================================================================
}
