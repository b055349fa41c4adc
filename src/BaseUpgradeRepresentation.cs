/*
 * Gives an object an upgrade-point threshold. On Start it registers with the
 * BaseUpgradePointsManager on itself or an ancestor, which then controls its visibility, and it
 * unregisters when destroyed.
 */
using UnityEngine;

public class BaseUpgradeRepresentation : MonoBehaviour
{
    [SerializeField] private int upgradePointsNeeded;
    public int UpgradePointsNeeded => upgradePointsNeeded;

    private BaseUpgradePointsManager pointsManager;

    void Start()
    {
        pointsManager = GetComponentInParent<BaseUpgradePointsManager>();
        pointsManager.AddRepresentation(this);
    }

    void OnDestroy()
    {
        if (pointsManager != null)
        {
            pointsManager.RemoveRepresentation(this);
        }
    }
}
