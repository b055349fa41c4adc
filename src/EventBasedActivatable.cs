/*
 * Activate raises OnActivate, starts a cooldown and, after duration seconds, raises OnEnded. Start
 * raises OnEnded once so that listeners begin in the ended state. When readyToActivate is false, a
 * call to Activate is used up only to set the flag back and raise OnReadyToActivate.
 * NotEnoughResources does the same, but only once the cooldown has passed.
 */
using Sirenix.OdinInspector;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class EventBasedActivatable : MonoBehaviour, IActivatable, ICost
{
    [SerializeField]
    private GameBalance.GameEconomyAmount _costToActivate;
    [SerializeField]
    private float cooldownTime;
    [SerializeField]
    private string id;
    [SerializeField]
    private UnityEvent OnActivate;
    [SerializeField]
    private UnityEvent OnEnded;
    [SerializeField]
    private float duration = 5;

    /// <summary>
    /// Starting at float.MinValue makes the elapsed time huge, so IsReady is true from the start.
    /// </summary>
    private float lastActivationTime = float.MinValue;
    private bool readyToActivate = true;

    public bool ReadyToActivate { get => readyToActivate; set => readyToActivate = value; }
    /// <summary>
    /// The comparison is strict, so at exactly cooldownTime seconds it is not ready yet.
    /// </summary>
    public bool IsReady => Time.time - lastActivationTime > cooldownTime;

    public string Identifier => id;

    public float Cooldown => cooldownTime;

    public event Action<Single> OnCoolDownStarted;
    public event Action OnReadyToActivate;

    public void NotEnoughResources()
    {
        if(!IsReady)
        {
            return;
        }
        readyToActivate = true;
        OnReadyToActivate?.Invoke();
    }

    [Button("Test Activate")]
    public void Activate()
    {
        if (!IsReady)
        {
            return;
        }

        if (!readyToActivate)
        {
            readyToActivate = true;
            OnReadyToActivate?.Invoke();
            return;
        }
        
        OnActivate?.Invoke();
        lastActivationTime = Time.time;
        OnCoolDownStarted?.Invoke(cooldownTime);

        // When the cooldown is shorter than duration, a second activation restarts the end timer,
        // so OnEnded is raised only once.
        StopAllCoroutines();
        StartCoroutine(endRoutine());
    }

    public GameBalance.GameEconomyAmount Cost => _costToActivate;

    void Start()
    {
        Deactivate();
    }

    [Button("Test Deactivate")]
    void Deactivate()
    {
        OnEnded?.Invoke();
    }

    IEnumerator endRoutine()
    {
        yield return new WaitForSeconds(duration);
        Deactivate();
    }

}
