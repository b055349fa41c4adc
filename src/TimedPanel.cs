/*
 * Base for countdown panels. Show records the start time, and handleEvaluationTime, called by
 * subclasses, writes the whole seconds left and reports whether the time is up.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimedPanel : MonoBehaviour
{
    [SerializeField]
    protected float timeUntilNextRound;
    [SerializeField]
    protected Text secondsText;

    protected float startTime;
    
    public virtual void Show()
    {
        gameObject.SetActive(true);
        startTime = Time.time;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    protected bool handleEvaluationTime()
    {
        var secsLeft = (timeUntilNextRound) - (Time.time - startTime);
        // 2.7 s left shows 2. The cast truncates toward zero, so values just under 1 and small
        // negatives both show 0.
        secondsText.text = ((int)secsLeft).ToString();
        if (secsLeft <= 0)
        {
            return true;
        }
        return false;
    }
}
