/*
 * Heals this character when it finishes off a StupidEnemy, with probability chance per kill.
 */
using UnityEngine;

public class LifeOnKillChance : MonoBehaviour
{
    [SerializeField] float chance;
    CharacterBehaviour myChar;
    KillObserver killObserver;
    /// <summary>
    /// The heal amount grows with level: level 4 heals 5.
    /// </summary>
    public float LifeAmount { get => 1 + myChar.Character.Stats.Level; }
    void Start()
    {
        myChar = GetComponentInParent<CharacterBehaviour>();
        killObserver = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<KillObserver>();
        killObserver.DestroyedDamagable += checkLifeOnKill;
    }

    void OnDestroy()
    {
        if (killObserver != null)
            killObserver.DestroyedDamagable -= checkLifeOnKill;
    }

    private void checkLifeOnKill(IDamagable arg1, IDamageDealer arg2)
    {
        StupidEnemy e = arg1 as StupidEnemy;

        // Every part must hold: the dealer is this character, the victim is a StupidEnemy that is
        // completely damaged, and the roll in [0,1] is at most chance, so a chance of 0.25
        // succeeds about a quarter of the time.
        if(arg2 == myChar && e != null && arg1.IsCompletelyDamaged && Random.Range(0f,1f) <= chance)
        {
            myChar.Character.Stats.Heal(LifeAmount);
        }
    }
}
