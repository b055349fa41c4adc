/*
 * Raises the max health of the CharacterBehaviour on the same object by healthToIncrease at the
 * start of each won wave. SetAmount can change the amount at runtime.
 */
using UnityEngine;

public class IncreaseMaxHealthOnWaveWon : MonoBehaviour
{
    [SerializeField] private int healthToIncrease;

    private RAGameManager gameManager;
    private CharacterBehaviour character;

    public int HealthToIncrease => healthToIncrease;

    public void SetAmount(int amount) => healthToIncrease = amount;

    private void Start()
    {
        character = GetComponent<CharacterBehaviour>();
        gameManager = RAGameManager.FindInstance();
        gameManager.WaveWonBegin += WaveWon;
    }

    private void OnDestroy()
    {
        if (gameManager != null)
        {
            gameManager.WaveWonBegin -= WaveWon;
        }
    }

    private void WaveWon(int wave)
    {
        // Zero or negative amounts leave the stats untouched.
        if (healthToIncrease <= 0)
            return;
        
        character.Character.Stats.IncreaseMaxHealth(healthToIncrease);
    }
}
