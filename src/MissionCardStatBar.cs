/*
 * Shows a stat as a row of dots by enabling the first dotsToFill dots and disabling the rest.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionCardStatBar : MonoBehaviour
{
    [SerializeField]
    private Image[] DotFills;

    public void SetFill(int dotsToFill)
    {
        for (var i = 0; i < DotFills.Length; i++)
        {
            DotFills[i].enabled = i < dotsToFill;
        }
    }
}
