/*
 * Sends energy particles from a world object to that energy's target point on the UI. Target
 * points register themselves per energy type through AddToDict and RemoveFromDict. CollectEnergy
 * then takes a pooled spawner, colours it, creates a pointer object for it and locks it onto that
 * target. The component sits on a world space canvas, and Start hands that canvas the main camera.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnergyParticleManager : MonoBehaviour
{
    #region Fields

    [SerializeField]
    private EnergyParticleSpawner spawnerPrefab;

    [SerializeField]
    private Transform localTargetPrefab;

    /// <summary>
    /// Holds at most one target point per energy type.
    /// </summary>
    readonly Dictionary<EnergyType, EnergyParticleTargetPoint> energyTargetPoints = new Dictionary<EnergyType, EnergyParticleTargetPoint>();

    /// <summary>
    /// Spawner is assumed to be a 3D object inside of a Parent World Space Canvas. 
    /// </summary>
    private Canvas canvas;

    #endregion Fields

    #region Methods

    private void Start()
    {
        canvas = GetComponent<Canvas>();
        canvas.worldCamera = Camera.main;
    }

    public void CollectEnergy(Transform tran, EnergyType energy)
    {
        Transform targetPoint = null;
        // Energy types without a registered target point produce no particles at all.
        if (energyTargetPoints.ContainsKey(energy))
        {
            targetPoint = energyTargetPoints[energy].transform;
        }
        else //### no target point, do no spawn particle!
        {
            return;
        }

        EnergyParticleSpawner spawner = GameObjectSingleton<DDPoolFactory>.Instance.Pool.RequestInstance
            (
                spawnerPrefab.transform,
                t =>
                {
                    t.SetPositionAndRotation(tran.position, Quaternion.identity);
                    // The spawner is moved to the source first, then reparented while keeping its
                    // world position, and its scale is reset so the parent's scale does not
                    // distort it.
                    t.SetParent(transform, true);
                    t.localScale = Vector3.one;
                }
            )
            .GetComponent<EnergyParticleSpawner>();

        spawner.AssignEnergy(energy);

        // The pointer is created fresh for each collection, and the spawner destroys it when its
        // timer runs out.
        var target = Instantiate(localTargetPrefab, Vector3.zero, Quaternion.identity, transform);

        spawner.AssignFinalTargetPointer(target);
        spawner.AssignFinalCanvasTarget(targetPoint);

        spawner.LockToTarget();
    }

    public void AddToDict(EnergyParticleTargetPoint targetPoint)
    {
        // Dictionary.Add throws if a point for the same energy is already registered.
        energyTargetPoints.Add(targetPoint.Energy, targetPoint);
    }

    public void RemoveFromDict(EnergyParticleTargetPoint targetPoint)
    {
        // A null key would make the dictionary throw, so points without an energy are ignored.
        if (targetPoint.Energy == null)
            return;

        if (energyTargetPoints.ContainsKey(targetPoint.Energy))
        {
           energyTargetPoints.Remove(targetPoint.Energy);
        }
    }

    #endregion Methods
}
