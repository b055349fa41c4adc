/*
 * Save-file module that stores the Leveling of every run specialization in the list under a key
 * derived from its id. Load restores each one, or resets it to a default, and Clear removes
 * nothing.
 */
using ES3Types;
using UnityEngine;

[CreateAssetMenu(menuName="Persistency/RunSpecialization")]
public class RunSpecializationPersistency : ScriptableObject, ISubPersistencyModule
{
    [SerializeField] private RunSpecializationList runSpecializations;
    private const string runSpecializationProgressKey = "runSpecializationProgress";

    public void Save(ES3File es3)
    {
        foreach (RunSpecialization runSpecialization in runSpecializations.Objects<RunSpecialization>())
        {
            // The key is the constant prefix, an underscore and the SpecializationId, so two
            // specializations with the same id would share one entry.
            string progressKey = runSpecializationProgressKey + "_" + runSpecialization.SpecializationId;
            es3.Save(progressKey, runSpecialization.Leveling);
        }
    }

    public void Load(ES3File es3, float loadedVersion, float currentVersion)
    {
        foreach (RunSpecialization runSpecialization in runSpecializations.Objects<RunSpecialization>())
        {
            string progressKey = runSpecializationProgressKey + "_" + runSpecialization.SpecializationId;
            bool keyExists = es3.KeyExists(progressKey);
            // A specialization with no saved entry starts at Leveling(1, 0) rather than keeping
            // its in-memory value.
            runSpecialization.Leveling = keyExists ? es3.Load<Leveling>(progressKey) : new Leveling(1, 0);
        }
    }

    public void Clear(ES3File es3)
    {
    }
}
