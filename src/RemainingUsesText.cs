/*
 * Shows a usable category's available token count in a text field and fires the animator's
 * spendtoken trigger on every change, staying subscribed only while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemainingUsesText : MonoBehaviour
{
    [SerializeField]
    private UsableCategory category;
    private bool registeredEvent;
    [SerializeField]
    private Text usesText;
    private Animator animator;

    private readonly int animatorPopId = Animator.StringToHash("spendtoken");

    private void OnEnable()
    {
        animator = GetComponent<Animator>();

        registerEvent();

        // Refreshes the text right away on enable, which also fires the animation trigger; the 0
        // passed as the old count is never read.
        UsableOnWasUsed(category, 0);
    }

    private void registerEvent()
    {
        category.AvailableTokensChanged += UsableOnWasUsed;
        registeredEvent = true;
    }

    private void OnDisable()
    {
        category.AvailableTokensChanged -= UsableOnWasUsed;
        registeredEvent = false;
    }

    private void UsableOnWasUsed(IUsageToken tokens, int oldCount)
    {
        if (animator != null)
        {
            animator.SetTrigger(animatorPopId);
        }

        UpdatetText(tokens.AvailableTokens);
    }

    public void UpdatetText(int newNumberOfUses)
    {
        usesText.text = newNumberOfUses.ToString();
    }
}
