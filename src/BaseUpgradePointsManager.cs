/*
 * Computes base upgrade points from unlocked item and power slots and from upgraded items in two
 * inventories. It then shows or hides each registered representation whose threshold is met. On
 * enable, a coroutine polls every 0.1 s until an EquipableItemUpgrader is found. It then
 * subscribes to GUI-state, slot-unlock, inventory-add and upgrade events, computes points once and
 * sets IsSetUp. Every event recomputes, but only while the GUI is in BaseMenu, and OnPointsUpdated
 * reports the new total. Disabling stops the polling, clears IsSetUp and removes the handlers, so
 * enabling again repeats the whole setup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class BaseUpgradePointsManager : MonoBehaviour
{
    [SerializeField] private int pointsPerItemSlot = 1;
    [SerializeField] private int pointsPerPowerSlot = 1;
    [SerializeField] private int pointsPerItemUpgraded = 1;
    [SerializeField] private int pointsPerPowerUpgraded = 1;
    private int currentPoints = 0;
    /// <summary>
    /// Representations add and remove themselves through AddRepresentation and
    /// RemoveRepresentation.
    /// </summary>
    private List<BaseUpgradeRepresentation> representations = new List<BaseUpgradeRepresentation>();

    public event Action<int> OnPointsUpdated; 

    [Header("Tween")]
    [SerializeField] private Ease appearEase;
    [SerializeField] private Ease hideEase;
    [SerializeField] private float transitionDuration;

    [Header("References")]
    [SerializeField] private Inventory baseItemInventory;
    [SerializeField] private Inventory powerInventory;
    [SerializeField] private BaseItemSlotManager baseItemSlotManager;
    private SpecialPowerSlotManager specialPowerSlotManager;

    private EquipableItemUpgrader upgrader;
    private GUIStateManager guiStateManager;

    public int CurrentPoints => currentPoints;
    /// <summary>
    /// IsSetUp is true only between the end of FindUpgrader and the next OnDisable.
    /// </summary>
    public bool IsSetUp { get; set; }

    void OnEnable()
    {
        StartCoroutine(FindUpgrader());
    }

    void OnDisable()
    {
        StopAllCoroutines();

        IsSetUp = false;

        if (guiStateManager != null)
        {
            guiStateManager.OnStateChange -= OnGuiStateChange;
        }
        if (baseItemSlotManager != null)
        {
            baseItemSlotManager.OnSlotUnlocked -= OnBaseSlotUnlocked;
        }
        if (specialPowerSlotManager != null)
        {
            specialPowerSlotManager.OnSlotUnlocked -= OnPowerSlotUnlocked;
        }

        if (baseItemInventory != null)
        {
            baseItemInventory.ItemAdded -= ItemAdded;
        }

        if (powerInventory != null)
        {
            powerInventory.ItemAdded -= ItemAdded;
        }

        if (upgrader != null)
        {
            upgrader.OnItemUpgraded -= OnItemUpgraded;
        }
    }

    private IEnumerator FindUpgrader()
    {
        // One WaitForSeconds instance is reused for every poll.
        var delay = new WaitForSeconds(0.1f);
        while (true)
        {
            // The first lookup happens only after the first 0.1 s wait, even if the upgrader
            // already exists.
            yield return delay;
            if (upgrader == null)
            {
                upgrader = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<EquipableItemUpgrader>();
                continue;
            }
            break;
        }

        guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
        guiStateManager.OnStateChange += OnGuiStateChange;

        baseItemSlotManager.OnSlotUnlocked += OnBaseSlotUnlocked;

        specialPowerSlotManager = GameObjectSingleton<SpecialPowerSlotManager>.Instance;
        specialPowerSlotManager.OnSlotUnlocked += OnPowerSlotUnlocked;

        baseItemInventory.ItemAdded += ItemAdded;
        powerInventory.ItemAdded += ItemAdded;

        upgrader.OnItemUpgraded += OnItemUpgraded;

        RefreshPoints();
        IsSetUp = true;
    }

    private void OnGuiStateChange(GUIState state)
    {
        if (state == GUIState.BaseMenu && IsSetUp)
        {
            RefreshPoints();
        }
    }

    private void OnItemUpgraded(IEquipUpgradable obj)
    {
        RefreshPoints();
    }

    private void ItemAdded(IEquipable arg1, bool arg2)
    {
        RefreshPoints();
    }

    private void OnBaseSlotUnlocked(BaseItemSlot obj)
    {
        RefreshPoints();
    }

    private void OnPowerSlotUnlocked(PowerSlot obj)
    {
        RefreshPoints();
    }

    private void RefreshPoints()
    {
        // Outside the base menu, neither points nor visibility change and no event fires;
        // OnGuiStateChange recomputes on return to the menu.
        if (guiStateManager.CurrentState != GUIState.BaseMenu)
        {
            return;
        }

        currentPoints = 0;
        // One point is subtracted per slot type after multiplying. Example: all rates 1, 3 item
        // slots, 2 power slots and 4 upgraded items give (3 - 1) + (2 - 1) + 4 = 7.
        currentPoints += (pointsPerItemSlot * baseItemSlotManager.UnlockedSlotCount) - 1;
        currentPoints += (pointsPerPowerSlot * specialPowerSlotManager.UnlockedSlotCount) - 1;
        // Each equipable is read as IEquipUpgradable and counted when IsUpgraded is true.
        currentPoints += pointsPerItemUpgraded * baseItemInventory.EquipablesInInventory.Count(t => (t as IEquipUpgradable).IsUpgraded);
        currentPoints += pointsPerPowerUpgraded * powerInventory.EquipablesInInventory.Count(t => (t as IEquipUpgradable).IsUpgraded);

        foreach (var el in representations)
        {
            // During setup IsSetUp is still false, so this first pass snaps representations into
            // place without tweening.
            CheckIfShouldBeVisible(el, !IsSetUp);
        }

        OnPointsUpdated?.Invoke(currentPoints);
    }

    public void AddRepresentation(BaseUpgradeRepresentation rep)
    {
        representations.Add(rep);

        // Once set up, a new representation snaps to its correct state at once. Before setup it
        // stays hidden until the first RefreshPoints places it.
        if (IsSetUp)
        {
            CheckIfShouldBeVisible(rep, true);
        }
        else
        {
            rep.transform.localScale = Vector3.zero;
            rep.gameObject.SetActive(false);
        }
    }

    public void RemoveRepresentation(BaseUpgradeRepresentation rep)
    {
        representations.Remove(rep);
    }

    public void CheckIfShouldBeVisible(BaseUpgradeRepresentation rep, bool instant)
    {
        var go = rep.gameObject;
        // Example: a representation needing 5 shows once currentPoints reaches 5 and hides again
        // if the points drop to 4.
        bool shouldBeActive = currentPoints >= rep.UpgradePointsNeeded;
        bool isActive = go.activeInHierarchy;

        var time = instant ? 0 : transitionDuration;

        // An active object that is still tweening, such as one mid-hide, is restarted toward full
        // scale. DOKill prevents its pending OnComplete from deactivating it.
        if (shouldBeActive && (!isActive || DOTween.IsTweening(go.transform)))
        {
            go.transform.DOKill();
            go.SetActive(true);
            go.transform.DOScale(Vector3.one, time).SetEase(appearEase);
        }
        else if (!shouldBeActive && isActive)
        {
            go.transform.DOScale(Vector3.zero, time).SetEase(hideEase)
                .OnComplete(() => { go.SetActive(false); });
        }
    }
}
