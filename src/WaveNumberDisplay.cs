/*
 * Keeps a wave number text current. WaveStarted writes the number it passes, and a switch of the
 * GUI to the MidWave state, also checked once in Start, writes WaveInfo.WaveNumber plus one.
 */
using TMPro;
using UnityEngine;

public sealed class WaveNumberDisplay : MonoBehaviour {
    [SerializeField]
    private TextMeshProUGUI textMesh;

    private RAGameManager gameManager;
    private GUIStateManager guiStateManager;

    private void Start()
    {
        guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
        guiStateManager.OnStateChange += OnStateChange;

        gameManager = RAGameManager.FindInstance();

        gameManager.WaveStarted += InstanceOnWaveStarted;

        OnStateChange(guiStateManager.CurrentState);
    }

    private void OnDestroy()
    {
        if (gameManager != null)
        {
            gameManager.WaveStarted -= InstanceOnWaveStarted;
        }

        if (guiStateManager != null)
        {
            guiStateManager.OnStateChange -= OnStateChange;
        }
    }

    private void OnStateChange(GUIState state)
    {
        if (state == GUIState.MidWave)
        {
            // Adds one before display, so a WaveNumber of 4 shows 5; values from WaveStarted are
            // shown unchanged.
            InstanceOnWaveStarted(gameManager.WaveInfo.WaveNumber + 1);
        }
    }

    private void InstanceOnWaveStarted(int i)
    {
        if (textMesh != null)
        {
            textMesh.text = i.ToString();
        }
    }
}
