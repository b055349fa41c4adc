/*
 * Singleton holding the currently chosen Difficulty. It starts with the one assigned in the
 * Inspector and is replaced through ChangeDifficulty.
 */
using BitStrap;
using ZENRIVAN.SaveX;
using UnityEngine;

public class DifficultySelectionState : GameObjectSingleton<DifficultySelectionState>
{
    [SerializeField]
    private Difficulty currentDifficulty;
    public Difficulty CurrentDifficulty { get => currentDifficulty; }

    public void ChangeDifficulty(Difficulty difficulty)
    {
        currentDifficulty = difficulty;
    }
}
