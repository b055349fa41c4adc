// The "Game" scene's pieces for directing the squad: the squad controls (hold the mouse or a controller button to move or
// attack a position, regroup on release).
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The layer of the squad's regroup token, one of those the squad's survivors look for targets on.</summary>
        const int SquadTokenLayer = 8;

        /// <summary>Adds to the "Game" scene (after its truck and camera) the world mouse clicker, the regroup tactic with its
        /// token, and the squad's hold-to-direct control.</summary>
        static void AddSquadControl()
        {
            Make("WorldMouseClicker", null, typeof(WorldMouseClicker));
            var token = Make("Regroup Token", null, typeof(CircleCollider2D), typeof(SquadRegroupToken));
            token.layer = SquadTokenLayer;
            token.GetComponent<CircleCollider2D>().isTrigger = true;
            var tactic = Make("Squad Regroup", null, typeof(SquadRegroupTactic)).GetComponent<SquadRegroupTactic>();
            Set(tactic, "regroupToken", token.GetComponent<SquadRegroupToken>());
            Set(tactic, "survivorTruck", Object.FindObjectOfType<SurvivorTruck>());

            var control = Make("Player Target", null);
            control.SetActive(false);
            Set(control.AddComponent<ShootAtPlayerTarget>(), "requiredHoldTime", 0.2f);
            control.SetActive(true);
        }
    }
}
