/*
 * Event mission that, after the loading screen, marks every equipable in the given inventory as
 * upgraded and finishes the event. It is activatable only while some equipable is not yet
 * upgraded.
 */
using UnityEngine;
using System;
using System.Linq;

public class UpgradeMission : GenericEventMission, ILockableMission {

    private readonly Inventory inventory;
    private string name;
    private string locaDescription;

    public UpgradeMission(Inventory inventory, Sprite picture, string locaName, string locaDesc, string id) {
        this.inventory = inventory;
        this.Picture = picture;
        this.name = locaName;
        this.locaDescription = locaDesc;
        this.MissionId = id;
    }

    public override string NameKey => name;
    public override string Name => Loca.Get(NameKey);
    public override string Description => Loca.Get(locaDescription);
    public override Sprite Picture { get; }

    /// <summary>
    /// Reads IsUpgraded through IEquipUpgradable; an empty inventory gives false.
    /// </summary>
    public bool Activatable => inventory.EquipablesInInventory.Any(t => (t as IEquipUpgradable).IsUpgraded == false);


    public override void StartMission() {
        var doAfterLoadScreenFinish = new Action(
			() => {
				// The equipables are copied to an array and cast directly to BaseItemDefinition,
				// so any other equipable type throws.
				foreach (var equipable in Array.ConvertAll(inventory.EquipablesInInventory.ToArray(),
					item => (BaseItemDefinition) item)) {
					equipable.IsUpgraded = true;
				}
				RAGameManager.FindInstance().MarkEventFinished();

			});

        var doBeforeLoadScreenStart = new Action(() =>
        {

        });

        DoAfterLoadingScreen(doBeforeLoadScreenStart, doAfterLoadScreenFinish);
    }
}
