/*
 * One entry in the objective panel, bound to an ObjectiveSlot. It shows the objective's
 * description and progress, and at most one action button (collect, new or skip) chosen from the
 * objective's state and the permissions the panel sets. Setup must be called once before use: it
 * records the background colour as the unfinished colour and subscribes to the slot's
 * ObjectiveChanged event, which OnDestroy removes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveOverviewInstanceUI : MonoBehaviour {
	public IGameObjective Objective { get; private set; }
	[SerializeField] Image background;
	[SerializeField] Text description;
	[SerializeField] ObjectiveProgressUIInstance progressInstance;
	[SerializeField] Button collectButton;
	[SerializeField] Button newButton;
	private bool newEnabled;
	[SerializeField] Button skipButton;
	bool lootAllowed;
	bool skipAllowed;
	ObjectiveSlot slot;
	private Color initialColor;
	[SerializeField] private Color finishedColor;
	[SerializeField] private GameObject noMoreOverlay;

	/// <summary>
	/// Finished means there is no slot or the slot is looted. This drives the new button and the
	/// finished colour.
	/// </summary>
	private bool isFinished => slot == null || slot.IsLooted;

	public void Setup (ObjectiveSlot slot) {
		// Read before any Refresh, so this is the colour restored whenever the entry is not
		// finished.
		initialColor = background.color;
		this.slot = slot;
		this.slot.ObjectiveChanged += OnObjectiveChanged;
		progressInstance.Setup (slot);
		setNewObjective (slot.CurrentObjective);
	}

	private void OnDestroy() {
		if (slot != null) {
			slot.ObjectiveChanged -= OnObjectiveChanged;
		}
	}

	private void OnObjectiveChanged (IGameObjective obj) {
		setNewObjective (obj);
	}

	private void setNewObjective (IGameObjective objective) {
		Objective = objective;
		// For a null objective the old text and handlers stay and no refresh happens, but a later
		// Refresh hides all buttons.
		if (Objective == null) { return; }
		description.text = Objective.Description; 
		// Listeners are cleared first so that repeated objective changes don't stack handlers.
		collectButton.onClick.RemoveAllListeners();
		collectButton.onClick.AddListener (Collect);
		SetSkipHandler();
		SetNewHandler();

		Refresh ();
	}

	public void SetCollectEnabling (bool enabled) {
		lootAllowed = enabled;
	}

	public void SetSkipEnabled (bool enabled) {
		skipAllowed = enabled;
	}

	public void SetSkipHandler () {
		skipButton.onClick.RemoveAllListeners ();
		skipButton.onClick.AddListener (() => slot.Skip ());
	}

	public void SetNewHandler () {
		newButton.onClick.RemoveAllListeners ();
		newButton.onClick.AddListener (() => slot.New ());
	}

	private void Collect () {
		slot.FinishObjective();

		Refresh ();
	}

	public void Refresh () {
		// No current objective means the slot is exhausted: the progress widget is hidden and the
		// overlay is shown.
		bool completedAll = slot.CurrentObjective == null;
		progressInstance.gameObject.SetActive (!completedAll); // disable if completed all slots
		noMoreOverlay.SetActive (completedAll); // Enable if completed all slots

		manageButtonVisibilities ();

		makeGoldIfFinished ();
	}

	private void manageButtonVisibilities () {
		deactivateAllButtons ();

		if (Objective == null) { return; }

		// Priority order: collect if completed, not looted and allowed; else new if finished and
		// enabled; else skip if not completed and allowed. For example, a completed, looted
		// objective with new enabled shows only the new button.
		if (Objective.Completed && !isFinished && lootAllowed) {
			collectButton.gameObject.SetActive (true);
		}
		else if (isFinished && newEnabled) {
			newButton.gameObject.SetActive (true);
		}
		else if (!Objective.Completed && skipAllowed) {
			skipButton.gameObject.SetActive (true);
		}
	}

	private void deactivateAllButtons () {
		newButton.gameObject.SetActive (false);
		skipButton.gameObject.SetActive (false);
		collectButton.gameObject.SetActive (false);
	}

	private void makeGoldIfFinished () {
		if (isFinished) {
			var currentAlpha = background.color.a;
			var newColor = finishedColor;
			// Only the colour changes; the current alpha is kept, so a background at 0.5 alpha
			// stays at 0.5.
			newColor.a = currentAlpha;
			background.color = newColor;
		}
		else {
			background.color = initialColor;
		}
	}

	/// <summary>
	/// Like the other permission setters, this only stores the flag; it takes effect at the next
	/// Refresh.
	/// </summary>
	public void SetNewEnabled(bool enabled) => newEnabled = enabled;
}
