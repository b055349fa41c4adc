/*
 * Picks the look of a zombie: either one of the currently selected zombie types, animated when a
 * mapping gives it a controller, or a random normal sprite. The chance of a selected type grows by
 * 10% per available type. The pick runs again whenever the selection updates, and waits for the
 * manager to initialize if it has not yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RandomZombieFromThreatLevel : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer spriteRenderer;
    [SerializeField]
    private Animator animator;

    [SerializeField]
    private Sprite[] normalZombieSprites;
    public Sprite[] NormalZombieSprites
    {
        get { return normalZombieSprites; }
        set { normalZombieSprites = value; }
    }

    [Serializable]
    public class ZombieAnimatorMapping
    {
        public ZombieType zombieType;
        public RuntimeAnimatorController controller;
    }

    [SerializeField]
    private ZombieAnimatorMapping[] mappings;

    private AvailableZombieManager availableManager;

    private void Start()
    {
        availableManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<AvailableZombieManager>();
        availableManager.OnSelectedZombiesUpdated += LoadZombie;

        // If the manager is already initialized, the zombie loads now; otherwise loading waits for
        // OnInitialized.
        if (availableManager.Initialized)
        {
            LoadZombie();
        }
        else
        {
            availableManager.OnInitialized += LoadZombie;
        }
    }

    private void OnDestroy()
    {
        if (availableManager != null)
        {
            availableManager.OnInitialized -= LoadZombie;
            availableManager.OnSelectedZombiesUpdated -= LoadZombie;
        }
    }

    /// <summary>
    /// Removes the OnInitialized handler so that event loads the zombie only once. Selection
    /// updates still trigger reloads.
    /// </summary>
    private void LoadZombie()
    {
        if (availableManager != null)
        {
            availableManager.OnInitialized -= LoadZombie;
        }

        List<ZombieType> availableZombies = new List<ZombieType>();

        for (int i = 0; i < availableManager.SelectedZombieTypes.Count; i++)
        {
            ZombieType zombieType = availableManager.SelectedZombieTypes[i].ZombieType;
            if (zombieType != null)
            {
                availableZombies.Add(zombieType);
            }
        }

        if (availableZombies.Count == 0)
        {
            SetNormalZombie();
            return;
        }

        // Example: with 3 types the roll must be at least 0.7, about a 30% chance. With 10 or more
        // types the threshold is at most 0, so a selected type is always picked.
        if (UnityEngine.Random.value >= 1 - (0.1f * availableZombies.Count))
            SetZombie(availableZombies[UnityEngine.Random.Range(0, availableZombies.Count)]);
        else
        {
            SetNormalZombie();
        }
        
    }

    private void SetNormalZombie()
    {
        Sprite randomZombieSprite = NormalZombieSprites[UnityEngine.Random.Range(0,NormalZombieSprites.Length)];
        SetZombie(randomZombieSprite);
    }

    /// <summary>
    /// Uses the first mapping for the type. Without a mapping, the type's icon is shown as a static
    /// sprite.
    /// </summary>
    public void SetZombie(ZombieType type)
    {
        ZombieAnimatorMapping mapping = mappings.Where(t => t.zombieType == type).FirstOrDefault();

        if (mapping == null)
        {
            SetZombie(type.Icon);
            return;
        }

        SetZombie(mapping.zombieType.Icon, mapping.controller);
    }

    /// <summary>
    /// With a controller, the sprite argument is not assigned and the animator drives the look.
    /// Without one, the animator is disabled so it does not overwrite the static sprite.
    /// </summary>
    public void SetZombie(Sprite sprite, RuntimeAnimatorController controller = null)
    {
        if (controller == null)
        {
            animator.enabled = false;
            spriteRenderer.sprite = sprite;
            return;
        }

        animator.runtimeAnimatorController = controller;
        animator.enabled = true;
    }
}
