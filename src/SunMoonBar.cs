/*
 * Declares SunMoonBar, a subclass of AbstractHalfCircleBar that adds no members of its own.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SunMoonBar : AbstractHalfCircleBar
{
}
