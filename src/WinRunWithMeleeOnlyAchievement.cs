/*
 * Unlocks on a won run where every alive team survivor holds a weapon with zero bullet speed,
 * which is the test this code uses for melee.
 */
using System.Linq;

public class WinRunWithMeleeOnlyAchievement : AbstractWinRunAchievement {

    protected override void Initialize() {
    }
    protected override void GameFinished(bool win) {
        base.GameFinished(win);
        if (win && GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam.All(t => CharacterHasMeleeWeapon(t))) {
            SuccessfulRun();
        }
    }

    private bool CharacterHasMeleeWeapon(CharacterBehaviour character) {
        WeaponInstance weapon = character.Character.Stats.WeaponItemSlot;
        // An unarmed survivor fails the test.
        if (weapon == null) {
            return false;
        }

        return weapon.BulletSpeed == 0;
    }
}
