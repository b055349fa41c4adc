/*
 * Base for final wave events that report wave progress. StartWaveProgress and Cleanup forward to
 * the subclass's FinalWavePrepare and CleanupImpl.
 */
using UnityEngine;

public abstract class AbstractFinalWaveEvent : MonoBehaviour, IWaveProgress
{
    [SerializeField] private string eventName;

    public abstract float Progress { get; }
    public abstract string ProgressRepresentation { get; }

    protected abstract void FinalWavePrepare();

    public void StartWaveProgress()
    {
        FinalWavePrepare();
    }

    protected abstract void CleanupImpl();
    
    public void Cleanup()
    {
        CleanupImpl();
    }
}
