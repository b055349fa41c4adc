using UnityEngine;

public class EnergyParticleTargetPoint : MonoBehaviour
{
    #region Fields

    [SerializeField]
    private EnergyType energy;

    public EnergyType Energy
    {
        get
        {
            return energy;
        }
        set
        {
            energy = value;

            if (!added)
            {
                Add();
            }
        }
    }

    EnergyParticleManager energyParticleManager;

    bool added = false;

    #endregion Fields

    #region Methods

    private void OnEnable()
    {
        energyParticleManager = FindObjectOfType<EnergyParticleManager>();

        //### want to try and add it on enabled if we can aswell in case it has not been added (Primarily for startup issues with enable and assigning)
        if (energyParticleManager != null && !added)
        {
            Add();
        }
    }

    private void Add()
    {
        if (energy != null && energyParticleManager != null)
        {
            energyParticleManager.AddToDict(this);
            added = true;
        }
    }

    private void OnDisable()
    {
        if (energyParticleManager != null)
        {
            energyParticleManager.RemoveFromDict(this);
        }

        added = false;
    }

    #endregion Methods
}
