/*
 * Empties an EnergyType on Awake and again at the start of every wave. When ResetFull is set, each
 * wave start instead adds the type's MaxAmount.
 */
using UnityEngine;

public class EnergyResetter : MonoBehaviour
{
    [SerializeField]
    private EnergyType energyType;
    private RAGameManager manager;
    private bool _resetFull;

    void Awake()
    {
        energyType.ClearEnergy();
        manager = RAGameManager.FindInstance();
        if (manager != null)
        {
            manager.WaveStarted += ResetEnergy;
        }
    }

    void OnDestroy()
    {
        if (manager != null)
        {
            manager.WaveStarted -= ResetEnergy;
        }
    }

    public bool ResetFull
    {
        get => _resetFull;
        set => _resetFull = value;
    }

    void ResetEnergy(int waveNum)
    {
        if (!ResetFull)
        {
            energyType.ClearEnergy();
        }
        else
        {
            // Adds MaxAmount on top of whatever remains instead of clearing first.
            energyType.AddTokens(energyType.MaxAmount);
        }
    }
}
