/*
 * On each food distribution, grants extra food with a chanceToRecycle percent chance and shows a
 * floating text feedback after a delay. The roll is seeded with the run seed plus the wave number,
 * so the same wave of the same run always gives the same result. OnEnable subscribes to the
 * distribution event and OnDestroy unsubscribes.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class FoodRecycler : MonoBehaviour
{
    [Header("Settings")] 
    [SerializeField] private int chanceToRecycle;
    [SerializeField] private int foodAmount;
    
    [Header("Feedback")]
    [SerializeField] private BaseItemDefinition itemRef;
    [SerializeField] private float feedbackShowTime;
    [SerializeField] private float feedbackDelay;
    
    private RAGameManager gameManager;
    private FoodResourceEffect foodResourceEffect;
    private ItemFeedbackManager itemFeedbackManager;

    public void IncreaseFoodPayout(int amount)
    {
        foodAmount += amount;
    }

    private void OnEnable()
    {
        gameManager = RAGameManager.FindInstance();
        foodResourceEffect = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<FoodResourceEffect>();
        // Removing before adding keeps a single subscription when the component is enabled more
        // than once.
        foodResourceEffect.OnBeforeFoodDistributed -= OnBeforeFoodDistributed;
        foodResourceEffect.OnBeforeFoodDistributed += OnBeforeFoodDistributed;
    }

    private void OnDestroy()
    {
        if (foodResourceEffect != null)
        {
            foodResourceEffect.OnBeforeFoodDistributed -= OnBeforeFoodDistributed;
        }
    }

    private void OnBeforeFoodDistributed()
    {
        // A chance of zero or less never recycles.
        if (chanceToRecycle <= 0)
        {
            return;
        }
        
        RandomNumberGeneration.Random randomGenerator = new RandomNumberGeneration.Random(
            RunStateFactory.Instance.RandomGeneratorForRun.Seed + gameManager.WaveInfo.WaveNumber
        );
        
        // Rolls above chanceToRecycle skip: with a chance of 30, a roll of 31 skips and a roll of
        // 30 recycles.
        if (randomGenerator.Next(0, 100) > chanceToRecycle)
        {
            return;
        }
        
        // Food is added at once; only the feedback waits for feedbackDelay.
        GameBalance.Instance.FoodBalance.AddAmount(foodAmount);
        DOVirtual.DelayedCall(feedbackDelay, DisplayFeedback);
    }

    private void DisplayFeedback()
    {
        itemFeedbackManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<ItemFeedbackManager>();
        var pivot = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<FoodRecycledFeedbackPivot>().transform;
        AbstractItemFeedback newFeedback = itemFeedbackManager.PlaceWorldFeedback(itemRef.Icon, feedbackShowTime, pivot.position);
        newFeedback.SetTextFieldActive(true);
        // The localized format string receives foodAmount as its argument.
        newFeedback.SetText(string.Format(Loca.Get("additional_number"), foodAmount));
    }
}
