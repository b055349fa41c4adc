using DG.Tweening;
using UnityEngine;

/// <summary>
/// Animations settings for panels.
/// Can be reused for consistent results between several panels
/// </summary>
[CreateAssetMenu(menuName = "GUI/PanelTweenSetting")]
public class PanelTweenSetting : ScriptableObject {
	public float ExpandingDuration;
	public Ease ExpandingEase;
	public float ShrinkingDuration;
	public Ease ShrinkingEase;
}
