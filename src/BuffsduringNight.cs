/*
 * Grants a set of scalable buffs to the parent character when night (danger time) starts and
 * removes them when the wave is won. Both handlers are subscribed in Start and unsubscribed in
 * OnDestroy.
 */
using UnityEngine;

public class BuffsduringNight : MonoBehaviour {
    [SerializeField] private ScalableBuffDefinition[] buffs;
    private RAGameManager gameManager;
    private CharacterBehaviour myChar;

    private void Start() {
        myChar = GetComponentInParent<CharacterBehaviour>();
        gameManager = RAGameManager.FindInstance();
        gameManager.DangerTimeStarted += onNight;
        gameManager.WaveWon += nightStop;
    }
    private void nightStop(int obj) {
        foreach(var buffData in buffs) {
            myChar.BuffAccounting.RemoveBuff(this, (int)buffData.type);
        }
    }

    private void onNight() {
        foreach (var buffData in buffs) {
            // Amounts are computed once per night from the level at that moment, e.g. base 2, per
            // level 1, level 3 gives 5.
            myChar.BuffAccounting.AddBuff(this, (int)buffData.type, buffData.BaseAmount + (buffData.PerLevelAmount * myChar.Character.Stats.Level));
        }
    }

    private void OnDestroy() {
        if(gameManager != null) {
            gameManager.DangerTimeStarted -= onNight;
            gameManager.WaveWon -= nightStop;
        }
    }
}
