/*
 * Offers to repair a weapon for parts. When the balance covers the cost, a confirm prompt is shown
 * whose callback repairs the weapon, refreshes its broken badge and deducts the cost. Otherwise an
 * information-only prompt is shown.
 */
using UnityEngine;

public class WeaponRepairer : MonoBehaviour
{
    public void RepairWeapon(InventoryWeaponRepresentation weaponRep)
    {
        var popup = Popup.Instance;

        if (popup.IsExpanded)
        {
            return;
        }
        var balance = GameBalance.Instance;
        var repairCost = weaponRep.Weapon.RepairCost;
        // The balance is checked only when the prompt opens, and the cost captured then is what
        // gets deducted on confirm.
        if (balance.PartsBalance.Amount >= repairCost)
        {
            popup.SetText("interface/repair_prompt", "interface/repair_description", true);
            popup.ShowPrompt(() =>
            {
                weaponRep.Weapon.Repair(false);
                weaponRep.UpdateBrokenBadge();
                balance.PartsBalance.AddAmount(-repairCost);
            }, repairCost);
        }
        else
        {
            popup.SetText("interface/insufficient_scrap", "", "", Popup.defaultCloseMessage, true);
            popup.ShowPrompt(null, 0);    
        }
    }
}
