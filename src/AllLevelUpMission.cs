/*
 * Event mission that raises the level of each character that can still be upgraded by a configured
 * amount, one character at a time, once the loading-screen transition is over. StartMission passes
 * a callback to DoAfterLoadingScreen. That callback collects every CharacterRank in the scene and
 * hands the list to LevelUpCharacterLoop. The loop consumes the list from the front, spaces
 * visible level-ups 0.35 seconds apart, and marks the event finished when the list runs out.
 * Activatable tells mission selection whether any alive team survivor can still be upgraded.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;


public class AllLevelUpMission : GenericEventMission, ILockableMission
{
    private readonly int levelAmount;
    private readonly string locaDescription;
    private readonly string name;

    public AllLevelUpMission(Sprite picture, int level, string locaDesc, string locaName, string id)
    {
        Picture = picture;
        name = locaName;
        locaDescription = locaDesc;
        levelAmount = level;
        MissionId = id;
    }

    public override string NameKey => name;

    public override string Name => Loca.Get(NameKey);

    public override string Description => Loca.Get(locaDescription);

    public override Sprite Picture { get; }

    /// <summary>
    /// When this is false, MissionSelectionManager discards the generated mission and retries the
    /// slot.
    /// </summary>
    public bool Activatable => GameObjectSingleton<SurvivorManager>
        .Instance
        .AliveSurvivorsInTeam
        .Any(t => CharacterRank.CanCharacterBeUpgraded(t));

    public override void StartMission()
    {
        Action eventStartCallback = () =>
        {
            var allCharacters = Object.FindObjectsOfType<CharacterRank>().ToList();
            LevelUpCharacterLoop(allCharacters);
        };

        DoAfterLoadingScreen(eventStartCallback);
    }

    /// <summary>
    /// Works on the list by recursion: each call removes the head, so the list shrinks until the
    /// empty case ends the event. Skipped characters recurse at once, while upgraded ones continue
    /// after a tween delay. Example: with three ranks where only the second can be upgraded, the
    /// first is skipped at once, the second is levelled, and the third is handled 0.35 s later. The
    /// next call finds the list empty and finishes the event.
    /// </summary>
    private void LevelUpCharacterLoop(System.Collections.Generic.List<CharacterRank> allCharacters)
    {
        if (allCharacters.Count == 0)
        {
            //All levels upped, now end the event
            RAGameManager.FindInstance().MarkEventFinished();
            return;
        }

        var rank = allCharacters[0];
        var behaviour = rank.GetComponentInParent<CharacterBehaviour>();
        allCharacters.RemoveAt(0);
        
        if (CharacterRank.CanCharacterBeUpgraded(behaviour))
        {
            // Levels are added silently, and a single effect is played afterwards for the whole
            // jump.
            for (var i = 0; i < levelAmount; i++)
            {
                rank.IncreaseLevelWithoutEffect();
            }

            rank.levelUpEffect();
            DOVirtual.DelayedCall(0.35f, () => LevelUpCharacterLoop(allCharacters));
            return;
        }
        
        LevelUpCharacterLoop(allCharacters);
    }
}
