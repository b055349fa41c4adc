/*
 * Training event mission that, after a 2-second sun-down, raises the CharacterRank with the lowest
 * badge in the scene to badge level 4 and then finishes the event. Unlike the other event
 * missions, it uses its own delay rather than DoAfterLoadingScreen. Activatable is true while any
 * rank is below badge 4.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

public class LevelUPEventMission : GenericEventMission, ILockableMission
{
    public LevelUPEventMission(Sprite picture, string id)
    {
        Picture = picture;
        MissionId = id;
    }

    public override string NameKey => "mission/training_title";

    public override string Name => Loca.Get(NameKey);

    public override string Description => Loca.Get("mission/training_mission_description");
    public override Sprite Picture { get; }

    public bool Activatable => Object.FindObjectsOfType<CharacterRank>().Any(t => t.BadgeLvl < 4);

    public override void StartMission()
    {
        var baseOverlay = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<BaseOverlayController>();
        baseOverlay.SunDown(false);
        // Passing true to DOVirtual.DelayedCall makes the 2 s delay run on unscaled time.
        DOVirtual.DelayedCall(2, () =>
        {
            baseOverlay.SunUp();
            // Ascending order picks the lowest badge. The result is null when the scene has no
            // CharacterRank, and in that case the event just finishes.
            var nextFill = Object.FindObjectsOfType<CharacterRank>().OrderBy(t => t.BadgeLvl).FirstOrDefault();
            if (nextFill != null)
            {
                // IncreaseLevel is repeated until BadgeLvl is at least 4, so a rank already at 4
                // receives no call.
                while (nextFill.BadgeLvl < 4)
                {
                    nextFill.IncreaseLevel();
                }
            }

            RAGameManager.FindInstance().MarkEventFinished();
        }, true);
    }

}
