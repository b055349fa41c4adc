/*
 * Event that sets the SunDown trigger on every night-mode animator at start and rebinds them on
 * cleanup, which resets each animator to its default state.
 */
using UnityEngine;


[CreateAssetMenu(menuName = "RA/Events/SolarEclipse")]
public class SolarEclipseEvent : AbstractGameEvent
{
    private Animator[] nightModeAnimators;

    public override void CleanupEvent()
    {
        // Uses the array found in StartEvent.
        foreach (var nightmodeSprite in nightModeAnimators)
        {
            nightmodeSprite.Rebind();
        }
    }

    private void resolveDependencies()
    {
        nightModeAnimators = FindObjectOfType<NightMode>().NightSpriteAnimators;
    }

    public override void StartEvent()
    {
        resolveDependencies();

        foreach (var nightmodeSprite in nightModeAnimators)
        {
            nightmodeSprite.SetTrigger("SunDown");
        }

    }

}
