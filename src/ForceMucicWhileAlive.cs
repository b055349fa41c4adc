/*
 * Registers this object with the MusicManager as a boss while it is enabled. It unregisters when
 * disabled or once the attached enemy is completely damaged.
 */
using UnityEngine;

public class ForceMucicWhileAlive : MonoBehaviour
{
    private MusicManager musicManager;
    private IEnemy stupidEnemy;

    /// <summary>
    /// The flag lets Remove run at most once per enable, even though Update checks every frame and
    /// OnDisable calls it as well.
    /// </summary>
    private bool registered;
    
    private void OnEnable()
    {
        stupidEnemy = GetComponent<IEnemy>();
        musicManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<MusicManager>();
        musicManager.RegisterBoss(this);
        registered = true;
    }

    private void OnDisable()
    {
        Remove();
    }

    private void Update()
    {
        if (stupidEnemy.IsCompletelyDamaged)
        {
            Remove();
        }
    }

    private void Remove()
    {
        if (!registered)
        {
            return;
        }
        
        if (musicManager != null)
        {
            musicManager.UnregisterBoss(this);
        }

        registered = false;
    }
}
