/*
 * Event mission that, after a 2-second sun-down, repairs every weapon in the given inventory and
 * finishes the event. It is offered only while at least one InventoryWeapon in that inventory is
 * unrepaired.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class RepairMission : GenericEventMission, ILockableMission
{
    private readonly Inventory weaponInventory;

    public bool Activatable => weaponInventory.EquipablesInInventory.OfType<InventoryWeapon>().Any(w => !w.IsRepaired);

    public RepairMission(Inventory inventory, Sprite picture, string id)
    {
        weaponInventory = inventory;
        Picture = picture;
        MissionId = id;
    }

    public override string NameKey => "mission/repair_title";

    public override string Name => Loca.Get(NameKey);

    public override string Description => Loca.Get("mission/repair_mission_description");
    public override Sprite Picture { get; }


    public override void StartMission()
    {
        var baseOverlay = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<BaseOverlayController>();
        baseOverlay.SunDown(false);
        // The final true runs the 2 s delay on unscaled time.
        DOVirtual.DelayedCall(2, () =>
        {
            baseOverlay.SunUp();
            // Equipables that are not InventoryWeapon are left unchanged.
            foreach (IEquipable equipable in weaponInventory.EquipablesInInventory)
            {
                if(equipable is InventoryWeapon weapon)
                  weapon.Repair(false);
            }

            // Finished after every weapon has been handled, matching the Activatable condition,
            // which then turns false.
            RAGameManager.FindInstance().MarkEventFinished();
        }, true);
    }
}
