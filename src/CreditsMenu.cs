/// <summary>
/// A credits panel that starts collapsed after base setup and collapses again when its back button
/// is used.
/// </summary>
public class CreditsMenu : AbstractExpandablePanelWithBackground
{
	protected override void Start()
	{
		base.Start();
		ForceState(state: false);
	}

	public void ForceState(bool state)
	{
		SetPanelExpanded(state, false, null);
	}

	public void HandleBackButton()
	{
		ForceState(state: false);
	}
}
