/*
 * Event mission that uses DoAfterLoadingScreen to fully heal every alive survivor in the team,
 * optionally raise their max health, and mark the event finished; the other callback it passes
 * does nothing.
 */
using UnityEngine;
using System;

public class RestMission : GenericEventMission {

    private readonly string locaDescription;
    private readonly int maxHp;
    private readonly string name;

    public RestMission(Sprite picture, int hpBuff, string locaName, string locaDesc, string id) {
        maxHp = hpBuff;
        name = locaName;
        this.locaDescription = locaDesc;
        this.Picture = picture;
        this.MissionId = id;
    }

    public override string NameKey => name;
    public override string Name => Loca.Get(NameKey);
    public override string Description => Loca.Get(locaDescription);
    public override Sprite Picture { get; }

    public override void StartMission() {
        var doAfterLoadScreenFinish = new Action(
        () => {
            foreach(var survivorBehaviour in GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam) {
                // Heals by the full max health first, then raises max health by maxHp only when
                // that is positive; with hpBuff 0 the survivors just get a plain heal.
                survivorBehaviour.Character.Stats.Heal(survivorBehaviour.Character.Stats.MaxHealth);
                if (maxHp > 0)
                    survivorBehaviour.Character.Stats.IncreaseMaxHealth(maxHp);
            }


            RAGameManager.FindInstance().MarkEventFinished();

        });

        var doBeforeLoadScreenStart = new Action(() =>
        {

        });
		
		DoAfterLoadingScreen(doBeforeLoadScreenStart, doAfterLoadScreenFinish);
    }
}
