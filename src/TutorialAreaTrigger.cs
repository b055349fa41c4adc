/*
 * One-shot trigger that, when a character first enters, asks the day's tutorial for a matching
 * hint.
 */
using UnityEngine;

public class TutorialAreaTrigger : MonoBehaviour
{
    /// <summary>
    /// Each value selects a hint. Only AirstrikeTrees goes to the first-day tutorial; the others go
    /// to the second-day tutorial.
    /// </summary>
    public enum TutorialTriggerType
    {
        BurgerBuilding,
        ForcedMovement,
        AirstrikeTrees,
        SpecialPower
    }

    [SerializeField]
    private TutorialTriggerType type;

    /// <summary>
    /// Cleared on the first entry, so entries before the deferred Destroy takes effect are ignored.
    /// </summary>
    private bool active = true;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<CharacterBehaviour>() != null)
        {
            if (active)
            {
                active = false;
                // Both tutorials are looked up on every trigger, and either may be absent from the
                // scene.
                FirstDayTutorial firstDayTutorial = FindObjectOfType<FirstDayTutorial>();
                SecondDayTutorial secondDayTutorial = FindObjectOfType<SecondDayTutorial>();

                switch (type)
                {
                    case TutorialTriggerType.BurgerBuilding:
                        // If the needed tutorial is missing, no hint is shown, but the trigger is
                        // still consumed below.
                        if (secondDayTutorial != null) secondDayTutorial.BurgerHint();
                        break;
                    case TutorialTriggerType.AirstrikeTrees:
                        if (firstDayTutorial != null) firstDayTutorial.AirstrikeHint();
                        break;
                    case TutorialTriggerType.ForcedMovement:
                        if (secondDayTutorial != null) secondDayTutorial.ForcedMoveHint();
                        break;
                    case TutorialTriggerType.SpecialPower:
                        if (secondDayTutorial != null) secondDayTutorial.PowerHint();
                        break;
                }

                // The trigger object is destroyed whether or not any hint ran, so each trigger
                // fires at most once.
                Destroy(gameObject);
            }
        }
    }
}
