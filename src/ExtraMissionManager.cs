/*
 * Keeps the id of the active extra mission and mirrors every change into the run state's
 * ExtraMissionString. The id is restored from that run state on Start and cleared to an empty
 * string whenever a wave starts.
 */
using UnityEngine;

public class ExtraMissionManager : MonoBehaviour
{
    private RAGameManager gameManager;

    public string CurrentExtraMissionId { get; set; }

    private void Start()
    {
        gameManager = RAGameManager.FindInstance();
        gameManager.WaveStarted += ClearExtraMission;

        GetLastIdFromSave();
    }

    private void OnDestroy()
    {
        if (gameManager != null)
        {
            gameManager.WaveStarted -= ClearExtraMission;
        }
    }

    private void GetLastIdFromSave()
    {
        CurrentExtraMissionId = RunStateFactory.Instance.ExtraMissionString;
    }

    private void ClearExtraMission(int wave)
    {
        CurrentExtraMissionId = string.Empty;

        RunStateFactory.Instance.ExtraMissionString = CurrentExtraMissionId;
    }

    /// <summary>
    /// Written through to the run state, where GetLastIdFromSave reads it back.
    /// </summary>
    public void ActivateExtramission(string missionId)
    {
        CurrentExtraMissionId = missionId;

        RunStateFactory.Instance.ExtraMissionString = CurrentExtraMissionId;
    }
}
