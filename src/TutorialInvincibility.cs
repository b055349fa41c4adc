/*
 * Once enabled, watches every character's damage for the rest of the wave. When a hit leaves a
 * character completely damaged while at least three characters are, the first character not
 * completely damaged gets the playerInvincibilityBuff buff. Winning the wave removes that buff
 * from every character and drops all subscriptions.
 */
using System.Linq;
using UnityEngine;

public class TutorialInvincibility : MonoBehaviour
{
    private const int playerInvincibilityBuff = 8;

    private IDamagable[] characters;
    private CharacterBehaviour chosenChar;
    private RAGameManager gameManager;

    public void EnableInvincibility()
    {
        gameManager = RAGameManager.FindInstance();
        gameManager.WaveWon += disableInvincibility;
        characters = FindObjectsOfType<CharacterBehaviour>();
        foreach (var character in characters)
        {
            character.ReceivedDamage += checkForInvincibility;
        }
    }

    private void checkForInvincibility(IDamagable character, Damage dmg)
    {
        if (character.IsCompletelyDamaged == false)
        {
            return;
        }

        // For example, with four characters the third one going down passes this check, and the
        // fourth receives the buff.
        if(characters.Count(t =>t.IsCompletelyDamaged) < 3)
        {
            return;
        }

        var remainingChar = characters.FirstOrDefault(t => t.IsCompletelyDamaged == false) as CharacterBehaviour;
        if (remainingChar !=null)
        {
            remainingChar.BuffAccounting.AddBuff(this, playerInvincibilityBuff, 1f);
        }
    }

    private void disableInvincibility(int obj)
    {
        foreach (var character in characters)
        {
            (character as CharacterBehaviour).BuffAccounting.RemoveBuff(this, playerInvincibilityBuff);
        }
        unsubscribeEvents();
    }

    private void unsubscribeEvents()
    {
        gameManager.WaveWon -= disableInvincibility;

        foreach (var character in characters)
        {
            character.ReceivedDamage -= checkForInvincibility;
        }
    }


}
