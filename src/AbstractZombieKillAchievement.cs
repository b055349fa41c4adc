using UnityEngine;

public abstract class AbstractZombieKillAchievement : AbstractGameplayAchievement
{
    protected KillObserver killObserver;

    protected abstract void OnZombieKilled(IDamagable zombie, IDamageDealer dealer);

    protected override void Gameplaystarted()
    {
        Cleanup();

        killObserver = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<KillObserver>();
        killObserver.DestroyedDamagable += OnZombieKilled;
    }

    protected override void Cleanup()
    {
        if (killObserver != null)
        {
            killObserver.DestroyedDamagable -= OnZombieKilled;
        }
    }
}
