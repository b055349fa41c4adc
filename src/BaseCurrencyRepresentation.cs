/*
 * Visualises the food or parts balance as some number of scene objects, shown in a shuffled order
 * derived from the run seed. Start shuffles the objects, subscribes to GUI state changes, and
 * applies the current state at once. Entering BaseMenu subscribes to the matching balance's change
 * event and snaps the display to the current amount. Any other state only drops the balance
 * listeners, so changes made outside the base menu are picked up when it is shown again. Balance
 * changes that arrive while subscribed are tweened over transitionDuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using RandomNumberGeneration;
using UnityEngine;

public class BaseCurrencyRepresentation : MonoBehaviour
{
    [Serializable]
    enum CurrencyType
    {
        Parts = 0,
        Food = 1
    }

    [SerializeField] private CurrencyType currencyType;
    [SerializeField] private int maxAmount;

    [SerializeField] private Ease appearEase;
    [SerializeField] private Ease hideEase;
    [SerializeField] private float transitionDuration;

    [SerializeField] private GameObject[] objects;

    private List<GameObject> shuffledObjects;

    //balance
    private GUIStateManager guiStateManager;

    private GameBalance gameBalance;
    private RandomNumberGeneration.Random random;

    // Start is called before the first frame update
    void Start()
    {
        random = new RandomNumberGeneration.Random(RunStateFactory.Instance.RandomGeneratorForRun.Seed);
        // Each object gets a random key from 0 to 99. OrderBy is stable, so objects with equal
        // keys keep their inspector order.
        shuffledObjects = objects.OrderBy(t => random.Next(100)).ToList();

        gameBalance = GameBalance.Instance;
        guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
        guiStateManager.OnStateChange += OnGuistateChange;

        OnGuistateChange(guiStateManager.CurrentState);
    }

    private void OnGuistateChange(GUIState state)
    {
        // Both handlers are removed first, so repeated BaseMenu notifications never subscribe
        // OnBalanceChanged twice.
        CleanUpListeners();
        
        if (state == GUIState.BaseMenu)
        {
            if (currencyType == CurrencyType.Food)
            {
                gameBalance.FoodBalance.BalanceChanged += OnBalanceChanged;
                UpdateRepresentation(gameBalance.FoodBalance.Amount, true);
            }
            else
            {
                gameBalance.PartsBalance.BalanceChanged += OnBalanceChanged;
                UpdateRepresentation(gameBalance.PartsBalance.Amount, true);
            }
        }
    }

    private void OnDestroy()
    {
        CleanUpListeners();
        if (guiStateManager != null)
        {
            guiStateManager.OnStateChange -= OnGuistateChange;
        }
    }

    private void CleanUpListeners()
    {
        if (gameBalance != null)
        {
            gameBalance.FoodBalance.BalanceChanged -= OnBalanceChanged;
            gameBalance.PartsBalance.BalanceChanged -= OnBalanceChanged;
        }
    }

    private void OnBalanceChanged(float balance)
    {
        UpdateRepresentation(balance, false);
    }

    private void UpdateRepresentation(float balance, bool instant)
    {
        // Example: maxAmount 50, balance 20 and 10 objects give 0.4 * 10 = 4 objects. Balances
        // above maxAmount clamp to all objects, and negative balances clamp to none. RoundToInt
        // rounds halves to even, so 2.5 becomes 2.
        float percentage = balance / maxAmount;
        int objectsActiveNow = Mathf.RoundToInt(
            Mathf.Clamp(shuffledObjects.Count * percentage, 0, shuffledObjects.Count));

        float time = instant ? 0 : transitionDuration;

        for (int i = 0; i < shuffledObjects.Count; i++)
        {
            // The first objectsActiveNow entries of the shuffled list are shown, so a rising
            // balance reveals objects in a fixed order.
            var shouldBeActive = i < objectsActiveNow;
            var isActive = shuffledObjects[i].activeInHierarchy;

            // An object that is active but still tweening, for example halfway through hiding, is
            // restarted toward full scale. DOKill drops the pending hide tween, so its OnComplete
            // never deactivates the object.
            if (shouldBeActive && (!isActive || DOTween.IsTweening(shuffledObjects[i].transform)))
            {
                shuffledObjects[i].transform.DOKill();
                shuffledObjects[i].SetActive(true);
                shuffledObjects[i].transform.DOScale(Vector3.one, time).SetEase(appearEase);
            }
            else if (!shouldBeActive && isActive)
            {
                var go = shuffledObjects[i];
                go.transform.DOKill();
                go.transform.DOScale(Vector3.zero, time).SetEase(hideEase)
                    .OnComplete(() => { go.SetActive(false); });
            }
        }
    }
}
