/*
 * Night mission modifier that, on revert, deals 999999 critical damage to each character assigned
 * to the selected mission when the sender's sucess flag is false.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Nightmissions/Modifiers/SurvivorDangerModifier")]
public class SurvivorDangerModifier : AbstractNightMissionModifier, IDamageDealer {

    private NightMissionSender nightMissionSender;

    public override bool CanStartMission {
        get {
            return true;
        }
    }

    public override string GetInfo {
        get {
            return Loca.Get("night_missions/mod_survivor_danger");
        }
    }

    public override void ApplyModifier() {
        // The sender is cached here and read by RevertModifier, so ApplyModifier must run first.
        nightMissionSender = FindObjectOfType<NightMissionSender>();
    }

    public override void RevertModifier() {
        if (nightMissionSender.sucess == false) {
            foreach (var item in nightMissionSender.SelectedMission.AssignedCharacters) {
                item.DealDamage(new Damage { damage = 999999, isCrit = true, dealer = this });
            }
        }
    }
}
