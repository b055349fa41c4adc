/*
 * Shows one power slot as a portrait in the slots panel and passes selection input on to the
 * panel, the slot unlocker and the item upgrader. SetSlot must run before SetItem or any GUI state
 * change, because those read Slot; the panel calls it when it spawns each portrait. After that,
 * the portrait redraws itself on the slot's unlock and equip events. It also follows GUI state
 * changes, so a locked or empty slot hides outside the base screen.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

 public class SpecialPowerPortrait : AbstractSelectableSpecialPower
    {
        public PowerSlot Slot { get; private set; }

        [SerializeField] protected GameObject LockedObject;
        /// <summary>
        /// Found on a parent, so the portrait must be spawned under the panel it reports to.
        /// </summary>
        private SpecialPowerSlotsPanel specialPowerSlotsPanel;
        private EquipableItemUpgrader equipableItemUpgrader;
        private SpecialSlotUnlocker slotUnlocker;
        private GUIStateManager guiStateManager;
        [SerializeField] private GameObject gameplayObject;

        protected override void Awake()
        {
            base.Awake();
            specialPowerSlotsPanel = GetComponentInParent<SpecialPowerSlotsPanel>();
            equipableItemUpgrader = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<EquipableItemUpgrader>();
            slotUnlocker = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SpecialSlotUnlocker>();
            guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
            // Removed in OnDestroy along with both slot subscriptions, so a destroyed portrait
            // receives no more callbacks.
            guiStateManager.OnStateChange += OnStateChange;
        }

        private void OnDestroy()
        {
            if (guiStateManager != null)
            {
                guiStateManager.OnStateChange -= OnStateChange;
            }

            if (Slot == null) return;
            Slot.SlotUnlockStatusChanged -= OnUnlockStatusChanged;
            Slot.SlotEquipChanged -= OnEquipStatusChanged;
        }

        private void OnStateChange(GUIState state)
        {
            // Outside the base screen only an unlocked slot with a power equipped stays visible;
            // nothing here reactivates the portrait on return to base.
            if (state != GUIState.Base)
            {
                if (!Slot.IsUnlocked || Slot.EquippedContent == null)
                {
                    gameObject.SetActive(false);
                }
            }
        }

        public override void SetItem(SpecialPowerDefinition item)
        {
            SpecialPower = item;
            updateSlotRepresentation();
        }

        /// <summary>
        /// A locked slot shows the lock overlay, hides the upgrade marker and skips the image; an
        /// unlocked slot hides the lock and draws the power image.
        /// </summary>
        private void updateSlotRepresentation()
        {
            LockedObject.SetActive(!Slot.IsUnlocked);
            if (!Slot.IsUnlocked)
            {
                upgradeObject.SetActive(false);
                return;
            }

            ApplyImage();
        }

        public void SetSlot(PowerSlot slot)
        {
            // Unhooks the previous slot so its events stop redrawing this portrait once it is
            // rebound.
            if (Slot != null)
            {
                Slot.SlotUnlockStatusChanged -= OnUnlockStatusChanged;
                Slot.SlotEquipChanged -= OnEquipStatusChanged;
            }

            Slot = slot;
            slot.SlotUnlockStatusChanged += OnUnlockStatusChanged;
            slot.SlotEquipChanged += OnEquipStatusChanged;
            SetEnergy(slot.EnergyTypeToUse);

            var energyComponent = GetComponent<EnergyRepresentation>();
            if (energyComponent != null)
            {
                energyComponent.SetEnergy(slot.EnergyTypeToUse);
            }

            var powerNotAvailableComponent = GetComponent<PowerNotAvailableOverlay>();
            if (powerNotAvailableComponent != null)
            {
                powerNotAvailableComponent.SetEnergy(slot.EnergyTypeToUse);
            }

            // Applies the current GUI state at once, since the portrait may be created while the
            // base screen is not showing.
            OnStateChange(guiStateManager.CurrentState);
            SetBaseMode(guiStateManager.CurrentState == GUIState.Base);
        }

        void OnEquipStatusChanged(ISlot<SpecialPowerDefinition> baseItemSlot, SpecialPowerDefinition baseItemDefinition)
        {
            SetItem(baseItemDefinition);
        }

        void OnUnlockStatusChanged(ISlot<SpecialPowerDefinition> baseItemSlot, bool b)
        {
            updateSlotRepresentation();
        }

        public override void SetEnergy(EnergyType energy)
        {
            if (energy == null) return;
            base.SetEnergy(energy);
        }

        public void SetBaseMode(bool baseMode)
        {
            // Outside base mode an empty slot hides both views; otherwise base mode shows the
            // image and gameplay mode shows gameplayObject, never both together.
            if (!baseMode && Slot.EquippedContent == null)
            {
                gameplayObject.SetActive(false);
                imageField.gameObject.SetActive(false);
            }
            else
            {
                gameplayObject.SetActive(!baseMode);
                imageField.gameObject.SetActive(baseMode);
            }
        }

        public override void Select()
        {
            base.Select();
            specialPowerSlotsPanel.SelectItem(this);
            // Selecting leaves upgrade mode: any pending unlock is cancelled and the upgrader
            // cleared, undoing what Highlight set up.
            slotUnlocker.Cancel();
            equipableItemUpgrader.ClearItem();
        }

        public override void Highlight()
        {
            base.Highlight();
            specialPowerSlotsPanel.HighlightItem(this);
            // The unlocker is told a purchase is possible only while this slot is locked, and the
            // upgrader receives the slot's power, which is null for an empty slot.
            slotUnlocker.SetReadyToUnlock(!Slot.IsUnlocked);
            equipableItemUpgrader.SetItem(this, SpecialPower);
        }

        public override void Deselect()
        {
            base.Deselect();
            specialPowerSlotsPanel.DeselectItem();
            // Deselecting undoes Highlight the same way Select does.
            slotUnlocker.Cancel();
            equipableItemUpgrader.ClearItem();
        }
    }
