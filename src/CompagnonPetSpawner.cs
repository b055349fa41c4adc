/*
 * Keeps a single companion pet tied to the survivor truck's trips. Turning IsActive on spawns the
 * pet near the truck, and turning it off plays a despawn sound and destroys it. While the pet is
 * active, it is hidden when the truck leaves the base or the map. It reappears with a short hop
 * when the truck starts unloading, and it is moved to the first living team survivor shortly after
 * the final wave event starts. Event handlers are attached in Awake and detached in OnDestroy.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class CompagnonPetSpawner : MonoBehaviour
{
    [SerializeField]
    private GameObject petPrefab;

    private bool _isActive = false;

    private FinalWaveController finalWaveController;


    /// <summary>
    /// Spawned pet, or null when none exists; hiding only deactivates it, so this stays set until
    /// IsActive is turned off.
    /// </summary>
    private GameObject instance;
    /// <summary>
    /// Resolved through the singleton lookup on every access rather than cached.
    /// </summary>
    private SurvivorTruck survivorTruck => GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorTruck>();

    
    [SerializeField]
    private VariableSound spawnSound;
    [SerializeField]
    private VariableSound despawnSound;

    public bool IsActive
    {
        get => _isActive;
        set
        {
            _isActive = value;
            if (_isActive)
            {
                // Setting true again while a pet exists changes only the flag, so repeated
                // activation never spawns a second pet.
                if (instance == null)
                {
                    // Random point within 3 units of the truck; insideUnitCircle is 2D, so the
                    // offset lies in the XY plane.
                    var pos = survivorTruck.transform.position +
                              (Vector3) UnityEngine.Random.insideUnitCircle * 3;
                    if (spawnSound != null)
                    {
                        GameObjectSingleton<SoundSpawner>.Instance.PlaySound(spawnSound, pos);
                    }
                    instance = Instantiate(petPrefab, pos,
                        Quaternion.identity);
                }
            }
            else if (instance != null)
            {
                if (despawnSound != null)
                {
                    GameObjectSingleton<SoundSpawner>.Instance.PlaySound(despawnSound, instance.transform.position);
                }
                Destroy(instance);
                // Cleared so that a later activation spawns a fresh pet.
                instance = null;
            }
        }
    }

    private void Awake()
    {
        finalWaveController = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<FinalWaveController>();
        finalWaveController.OnEventStarted += OnFinalWaveEventStarted;
        survivorTruck.OnStartedUnloadingCharacters += OnStartedUnloading;
        survivorTruck.OnLeavingBase += OnLeavingBase;
        survivorTruck.OnLeavingMap += OnLeavingMap;
    }

    private void OnFinalWaveEventStarted(AbstractFactoryEventRoom obj)
    {
        if (!IsActive)
        {
            return;
        }
        // Waits 0.1 seconds before reading the survivors; if none is alive, the pet stays where it
        // is.
        DOVirtual.DelayedCall(0.1f, () =>
        {
            var survivor = GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam.FirstOrDefault();
            if(survivor != null)
            {
                instance.transform.position = survivor.Position;
            }
        });
        
    }

    private void OnDestroy()
    {
        if (survivorTruck != null)
        {
            survivorTruck.OnStartedUnloadingCharacters -= OnStartedUnloading;
            survivorTruck.OnLeavingBase -= OnLeavingBase;
            survivorTruck.OnLeavingMap -= OnLeavingMap;
        }

        if (finalWaveController != null)
        {
            finalWaveController.OnEventStarted -= OnFinalWaveEventStarted;
        }
    }


    private void OnStartedUnloading()
    {
        if (!IsActive)
        {
            return;
        }
        instance.SetActive(true);
        // One hop of height 0.5 over 0.5 seconds to a point within 1 unit of the truck, run on the
        // fixed update.
        instance.transform.DOJump(survivorTruck.transform.position +
                                  (Vector3) UnityEngine.Random.insideUnitCircle, 0.5f, 1, 0.5f)
            .SetEase(Ease.InExpo).SetUpdate(UpdateType.Fixed);
    }

    private void OnLeavingMap()
    {
        if (!IsActive)
        {
            return;
        }
        instance.SetActive(false);
    }

    private void OnLeavingBase()
    {
        if (!IsActive)
        {
            return;
        }
        instance.SetActive(false);
    }
}
