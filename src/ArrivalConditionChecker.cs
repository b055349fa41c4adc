/*
 * Sends the team's alive survivors to the child BaseCharacterTarget and detects when all of them
 * have loaded in. SendAllSurvivorsToDestination activates the HandlerType handler on each visible
 * survivor. With auto return it also locks the character's autonomy and forces the target until
 * the character arrives. CheckArrivalCondition then starts a coroutine that drives each tracked
 * handler every half second and follows survivors being added or killed through events. Once every
 * tracked handler has loaded in, it resets the handlers and invokes the callback. HandlerType must
 * be set before either call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ArrivalConditionChecker : MonoBehaviour
{
    public Type HandlerType { get; set; }
    private AbstractForcedGroupingHandler[] handlers;
    private Action unsubscribeChecking;

    public AbstractForcedGroupingHandler GetHandler(CharacterBehaviour c)
    {
        // The comparison is on the exact type, so a subclass of HandlerType does not match.
        // Returns null when the character has no such handler.
        return c.GetComponents<AbstractForcedGroupingHandler>().FirstOrDefault(t => t.GetType() == HandlerType);
    }

    public void SendAllSurvivorsToDestination(bool autoReturn)
    {
        // Detaches OnCharacterArrived from the handlers of the previous call, so repeated sends do
        // not stack subscriptions.
        this.CleanUpGroupHandlers();
        CharacterBehaviour[] aliveSurvivors = GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam;
        // Only visible survivors are activated here, while the checking coroutine tracks every
        // alive survivor.
        this.handlers = aliveSurvivors.Where(c => c != null && c.IsVisible).Select(c => this.GetHandler(c)).ToArray();

        BaseCharacterTarget target = this.GetComponentInChildren<BaseCharacterTarget>();

        if (autoReturn)
        {
            SquadRegroupToken.FindAndDeactivate();
        }
        foreach (AbstractForcedGroupingHandler handler in this.handlers)
        {
            handler.Active = true;

            CharacterBehaviour c = handler.GetComponent<CharacterBehaviour>();

            if (autoReturn)
            {
                handler.OnArrivedAtDestination += this.OnCharacterArrived;
                // OnCharacterArrived removes this lock when the handler reports arrival.
                c.AutonomousLocks.Add(this);
                c.ForceTarget(target);
            }
        }
    }

    private void OnCharacterArrived(CharacterBehaviour character)
    {
        character.AutonomousLocks.Remove(this);
    }

    public void CheckArrivalCondition(Action arrivalCallback)
    {
        // Stops any earlier checking routine and detaches its event subscriptions, so only one
        // check runs at a time.
        this.StopAllCoroutines();
        this.unsubscribeChecking?.Invoke();
        this.unsubscribeChecking = null;
        this.StartCoroutine(this.checkingRoutine(arrivalCallback));
    }

    private IEnumerator checkingRoutine(Action arrivalCallback)
    {
        RAGameManager gameManager = RAGameManager.FindInstance();
        SurvivorManager manager = GameObjectSingleton<SurvivorManager>.Instance;
        List<AbstractForcedGroupingHandler> handlersToCheck = new List<AbstractForcedGroupingHandler>();

        List<CharacterBehaviour> subscribedSurvivors = new List<CharacterBehaviour>();

        // Seeds the tracked lists with the current survivors. Survivors added later arrive through
        // SurvivorAdded.
        foreach (CharacterBehaviour character in manager.AliveSurvivorsInTeam)
        {
            c_survivorAdded(character);
        }

        manager.SurvivorAdded += c_survivorAdded;
        // Stored so that a restart through CheckArrivalCondition, or the end of the wave, can
        // detach every event this run attached.
        this.unsubscribeChecking = () =>
        {
            manager.SurvivorAdded -= c_survivorAdded;
            foreach (CharacterBehaviour s in subscribedSurvivors)
            {
                s.ReceivedDamage -= c_receivedDamage;
            }
            subscribedSurvivors.Clear();
        };
        BaseCharacterTarget target = this.GetComponentInChildren<BaseCharacterTarget>();

        while (gameManager.WaveInfo.IsWaveRunning)
        {
            yield return new WaitForSeconds(0.5f);
            // Drops handlers whose objects were destroyed before they are driven this tick.
            handlersToCheck = handlersToCheck.Where(t => t != null && !t.Equals(null)).ToList(); // removes handlers who are destroyed.
            foreach (AbstractForcedGroupingHandler handler in handlersToCheck)
            {
                handler.Handle(target);
            }

            // Keeps waiting while any tracked handler has not loaded in or no survivor is alive.
            // An empty tracked list passes when survivors exist, because Any on an empty list is
            // false.
            if (handlersToCheck.Any(f => !f.LoadedIntoDestination) || GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam.Length == 0)
            {
                continue;
            }

            // It's possible the wave ends while this coroutine is running, so the wave running check is nested 
            // so this function can return.

            manager.SurvivorAdded -= c_survivorAdded;
            // Resets each handler and clears its forced target, so a later send starts from a
            // clean state.
            foreach (AbstractForcedGroupingHandler handler in handlersToCheck)
            {
                handler.ArrivedAtDestination = false;
                handler.LoadedIntoDestination = false;
                handler.CharacterResponsibleFor.ForceTarget(null);
                handler.Active = false;
            }
            foreach (CharacterBehaviour characterBehaviour in subscribedSurvivors)
            {
                characterBehaviour.ReceivedDamage -= c_receivedDamage;
            }
            this.CleanUpGroupHandlers();
            arrivalCallback?.Invoke();
            yield break;
        }
        // Reached only when the wave stops before everyone loads in. The callback is not invoked
        // in that case.
        this.unsubscribeChecking?.Invoke();
        this.unsubscribeChecking = null;

        // Only a killing hit untracks the survivor, so the arrival check stops waiting for it.
        void c_receivedDamage(IDamagable damagable, Damage damage)
        {
            if (!damagable.IsCompletelyDamaged)
            {
                return;
            }
            CharacterBehaviour characterBehaviour = damagable as CharacterBehaviour;
            subscribedSurvivors.Remove(characterBehaviour);

            handlersToCheck.Remove(this.GetHandler(characterBehaviour));
            characterBehaviour.ReceivedDamage -= c_receivedDamage;
        }

        void c_survivorAdded(CharacterBehaviour c)
        {
            subscribedSurvivors.Add(c);
            handlersToCheck.Add(this.GetHandler(c));
            c.ReceivedDamage += c_receivedDamage;
        }
    }

    private void CleanUpGroupHandlers()
    {
        if (this.handlers == null)
        {
            return;
        }
        foreach (AbstractForcedGroupingHandler handler in this.handlers)
        {
            if (handler != null)
            {
                handler.OnArrivedAtDestination -= this.OnCharacterArrived;
            }
        }
    }
}
