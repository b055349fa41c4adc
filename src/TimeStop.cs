/*
 * Greys out the main camera and applies a buff, with this component as its source, to every
 * tracked enemy while time is stopped, then fades back and removes it. StartStopTimeEffect kills
 * running fades and adds a grayscale filter to the main camera if none is held. It fades the
 * filter in, drops any buffs left from an earlier start, and buffs a snapshot of KillObserver's
 * enemies. StopEffect fades the filter out, removes those buffs and destroys the filter once the
 * fade-out completes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

public class TimeStop : MonoBehaviour
{
    private CameraFilterPack_Color_GrayScale camFilter;

    [SerializeField] private float transition;
    private EntityBuffs[] affectedEnemies;

    void Awake(){
    }
    
    readonly List<Tweener> tweens = new List<Tweener>();
    
    public void StartStopTimeEffect()
    {
        // Killing a running fade-out also keeps its OnComplete from firing, so a restart during
        // fade-out does not lose the filter to cleanUp.
        foreach (var tween in tweens) {
            tween?.Kill();
        }

        // Unity's null check is true after cleanUp destroys the filter, so a fresh one is added on
        // the next start.
        if (camFilter == null) {
            camFilter = Camera.main.gameObject.AddComponent<CameraFilterPack_Color_GrayScale>();
        }

        tweens.Add(DOTween.To(x => camFilter._Fade = x, 0, 1, transition).
            SetEase(Ease.OutExpo).SetUpdate(false));
        
        // Clears buffs from a previous start so enemies still in the snapshot are not buffed
        // twice.
        ClearDebuffs();
        
        // Only enemies known at this moment are affected; enemies spawned later are not buffed.
        affectedEnemies = GameObjectSingleton<KillObserver>.Instance.AllStupidEnemies.Select(t => t.GetComponent<EntityBuffs>())
            .ToArray();
        foreach (var affectedEnemy in affectedEnemies) {
            affectedEnemy.BuffAccounting.AddBuff(this, BuffType.SpeedFactor, .25f);
        }
    }

    public void StopEffect()
    {
        StartTime();
    }
    
    private void StartTime()
    {
        tweens.Add(DOTween.To(x => camFilter._Fade = x, 1, 0, transition).
           SetEase(Ease.InExpo).OnComplete(cleanUp).SetUpdate(false));
        ClearDebuffs();
    }

    private void ClearDebuffs()
    {
        if (affectedEnemies == null) {
            return;
        }
        foreach(var a in affectedEnemies){
            // Enemies destroyed since the start compare equal to null under Unity's overloaded ==,
            // so they are skipped.
            if (a != null) {
                a.BuffAccounting.RemoveBuff(this, BuffType.SpeedFactor);
            }
        }

        // Clearing the snapshot makes a second stop or restart skip removal instead of removing
        // buffs twice.
        affectedEnemies = null;
    }
    
    /// <summary>
    /// Runs as the OnComplete of the fade-out tween.
    /// </summary>
    private void cleanUp()
    {
        if (camFilter != null) {
            Destroy(camFilter);
        }
    }
    
    
}
