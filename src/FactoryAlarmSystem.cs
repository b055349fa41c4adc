/*
 * Drives a factory alarm that strengthens zombie spawners over and over until it is stopped.
 * WaitForAlarm schedules StartAlarm after a delay. StartAlarm sets the final wave progress to 1,
 * plays the sound and shows a blinking sprite. It also starts a coroutine that calls
 * StrengthenWave on every spawner each interval while AlarmOn holds. StopAlarm kills the pending
 * delayed call, clears the flag, stops the sound and hides the sprite.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class FactoryAlarmSystem : MonoBehaviour
{
    [SerializeField] private SpriteRenderer alarmRepresentation;

    [SerializeField] private float timeUntilAlarm;

    [SerializeField] private float alarmTickIntervall;

    [SerializeField] private ProgressBasedZombieSpawner[] spawners;

    [SerializeField] private AudioSource alarmAudio;

    private bool alarmOn = false;

    public bool AlarmOn {
        get { return alarmOn; }
        set { alarmOn = value; }
    }

    private void Start()
    {
        // With no spawners assigned, it falls back to all spawners under the parent object.
        if (spawners.Length == 0) {
            spawners = transform.parent.GetComponentsInChildren<ProgressBasedZombieSpawner>();
        }
    }

    private Tween alarmTween;
    public void WaitForAlarm(float alarmTime)
    {
        // SetUpdate(false) puts the delay back on scaled time, so a pause (timeScale 0) holds the countdown.
        alarmTween = DOVirtual.DelayedCall(alarmTime, () => StartAlarm(), true).SetUpdate(false);
    }

    public void StartAlarm()
    {
        AlarmOn = true;
        var daysprogress = RAGameManager.FindInstance().DayProgress as FinalWaveProgress;
        daysprogress.SetProgress(1);
        alarmAudio.Play();
        StartCoroutine(alarmTick());
        alarmRepresentation.gameObject.SetActive(true);
        // Fades to transparent and back every half second without end.
        alarmRepresentation.DOFade(0, .5f).SetLoops(-1, LoopType.Yoyo);
    }

    public void StopAlarm()
    {
        alarmTween?.Kill();
        alarmRepresentation.DOKill();
        AlarmOn = false;
        alarmAudio.Stop();
        alarmRepresentation.gameObject.SetActive(false);
    }

    private IEnumerator alarmTick()
    {
        // The first strengthening comes one interval after the start. A stop during a wait still
        // lets that one pass strengthen before the loop exits.
        while (AlarmOn) {
            yield return new WaitForSeconds(alarmTickIntervall);
            foreach (var spawner in spawners) {
                spawner.StrengthenWave();
            }
        }
    }
}
