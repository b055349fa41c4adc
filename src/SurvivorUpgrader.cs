/*
 * Raises a selected survivor's rank by one in exchange for food. The inherited flow checks
 * hasItemSelected and allowedToUpgrade, which requires the rank to allow an upgrade and the
 * teacher bubble to be closed. Unlike the equipment upgrader, no confirmation prompt appears: the
 * food is paid and the level raised at once. The visible effect, bubble refresh and portrait badge
 * wait until the food transfer animation calls back.
 */
using UnityEngine;

/// <summary>
/// exchanges food for rank experience
/// </summary>
public class SurvivorUpgrader : AbstractUpgrader {
	private CharacterPortrait portrait;
	private CharacterBehaviour character;
	private PopupCharacterDisplay characterBubble;
	private TeacherBubble teacherBubble;

	public int upgradeCost = 1;

	private const string upgradeButtonString = "interface/upgrade_button";

	protected override string upgradeButton {
		get { return "UpgradeBaseItem"; }
	}
	protected override bool hasItemSelected {
		get { return character != null; }
	}

	protected override bool allowedToUpgrade {
		get {
			if (character == null) { return false; }
			if (!CharacterRank.CanCharacterBeUpgraded(character)) { return false; }
			if (teacherBubble.IsExpanded) { return false; }
			return true;
		}
	}

	private void Awake() {
		teacherBubble = FindObjectOfType<TeacherBubble>();
	}

	protected override void Start() {
		base.Start();
		CharacterInfoBubble characterInfoBubble = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<CharacterInfoBubble>();
		characterBubble = characterInfoBubble.GetComponent<PopupCharacterDisplay>();
	}

	public void SetItem(CharacterPortrait _portrait, CharacterBehaviour _char) {
		character = _char;
		portrait = _portrait;
	}
	public void ClearItem() {
		character = null;
		portrait = null;
	}

	public override void TryUpgrade() {
		// The character and portrait are copied into locals, so the deferred callback updates the
		// survivor that paid even if SetItem or ClearItem runs in between.
		CharacterBehaviour cachedCharacter = character;
		Popup popup = Popup.Instance;
		if (popup.IsExpanded) { return; }
		GameBalance gamebalance = GameBalance.Instance;
		if (gamebalance.FoodBalance.Amount >= upgradeCost) {
			gamebalance.FoodBalance.AddAmount(-upgradeCost);
			CharacterRank rank = cachedCharacter.GetComponentInChildren<CharacterRank>();
			rank.IncreaseLevelWithoutEffect();
			CharacterPortrait cachedPortrait = portrait;
			System.Action onDone = delegate {
				rank.levelUpEffect();
				characterBubble.Refresh();
				// A null portrait is allowed; only the badge update is skipped then.
				if(cachedPortrait != null) {
					cachedPortrait.SetBadgeFromLevel(cachedCharacter.Character.Stats.Level);
				}
			};

			GameObjectSingleton<GameBalanceTempToPermTransition>.Instance.
				TransferOneFoodToSurvivor(cachedCharacter.transform, onDone);
		}
		else {
			popup.SetText("interface/insufficient_food", "", "", Popup.defaultCloseMessage, true);
			popup.ShowPrompt(null, 0f);
		}
	}
}
