/*
 * Base types shared by the event missions. GenericEventMissionGenerator is a ScriptableObject
 * holding the inspector data every event generator uses: id, chance, localisation keys, sprite,
 * tier and day settings. Subclasses supply GenerateMission. GenericEventMission provides
 * DoAfterLoadingScreen, the common sun-down, loading and sun-up sequence in which subclasses run
 * their work.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

public abstract class GenericEventMissionGenerator : ScriptableObject, IMissionGenerator
{
    [SerializeField] private string missionId;
    /// <summary>
    /// Subclasses compare a NextDouble draw with this value, and a mission is produced only when
    /// the draw is below it.
    /// </summary>
    [SerializeField] protected float chanceForMission;
    [SerializeField] private string locaDescription;

    [SerializeField] private string locaName;

    public int MinDays;

    [SerializeField] protected Sprite missionSprite;

    public int NeededRemainingDays;

    /// <summary>
    /// MissionSelectionManager matches this against a tier derived from the number of collected map
    /// pieces.
    /// </summary>
    [SerializeField] private int tier;
    public string MissionId => missionId;

    public string Name => locaName;

    public string Description => locaDescription;

    public int Tier => tier;

    public abstract IMission GenerateMission(RandomNumberGeneration.Random randomGenerator, int day, float progress,
        IMission[] chosenMissions);
}

public abstract class GenericEventMission : IUIMission
{
    public abstract string NameKey { get; }

    public abstract string Name { get; }

    public abstract string Description { get; }

    public abstract Sprite Picture { get; }

    public abstract void StartMission();

    public string MissionId { get; set; }

    /// <summary>
    /// Order of the sequence: the sun goes down, and 1 s later a loading bubble is shown and
    /// Callback is registered with the TransitionManager. When the bubble completes, the sun rises
    /// and finishedCallback runs 1.2 s later. So loadingCallback runs during loading and
    /// finishedCallback runs last; finishedCallback must not be null, while loadingCallback may be.
    /// </summary>
    protected void DoAfterLoadingScreen(Action finishedCallback, Action loadingCallback = null)
    {
        var baseController = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<BaseOverlayController>();
        baseController.SunDown(false);
        DOVirtual.DelayedCall(1, () =>
        {
            var transitionManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<TransitionManager>();
            transitionManager.SetLoadingBubble(null, () => 
            { 
                baseController.SunUp();
                DOVirtual.DelayedCall(1.2f, () =>
                {
                    finishedCallback.Invoke();
                });
            });

            // Runs the optional loading work first, then invokes the continuation that the
            // TransitionManager passes in.
            void Callback(Action callback)
            {
                loadingCallback?.Invoke();
                callback.Invoke();
            }

            transitionManager.RegisterActionForLoadingScreen(Callback);
        });
    }
}
