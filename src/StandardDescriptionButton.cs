using UnityEngine;

/// <summary>
/// SelectableGuiIcon which sets a description from config/loca in a infobubble on highlight
/// </summary>
public sealed class StandardDescriptionButton : AbstractSelectableIcon {
	private StandardDescriptionInfoBubble bubble;
	[SerializeField]
	private string heading;
	[SerializeField]
	private string description;
	[SerializeField]
	private RectTransform pivot;
	protected override void Awake() {
		base.Awake();
		bubble = FindObjectOfType<StandardDescriptionInfoBubble>();
	}
	public override void Select() { }
	public override void Highlight() {
		bubble.SetTarget(pivot.position);
		bubble.SetCachedText(Loca.Get(heading), Loca.Get(description));
	}
	public override void Deselect() {
		bubble.Hide();
	}
}
