/*
 * Base for world pickups that characters can claim, drag to themselves and loot once. OnEnable
 * resets the claim set and the looted flag so pooled instances start fresh. Loot blocks repeat
 * looting and hands off to the subclass's lootImpl. lootAnimation shrinks the object and by
 * default returns it to the DDPoolFactory pool.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public abstract class AbstractCurrencyLoot : MonoBehaviour, ICharacterTarget, ILimitedCharacterTarget, IDraggableLoot {

	[SerializeField]
	private int _maxClaims = 1;
	[SerializeField]
	private VariableSound lootingSound;

	protected Transform myTransform;
	protected LootSack looter;

	protected abstract void lootImpl();

	public bool WasLootet { get; set; }

	public virtual bool IsDraggableBy(CharacterBehaviour character) {
		return !WasLootet;
	}

	public virtual Vector3 Position {
		get { return myTransform.position; }
	}
	public int MaxClaims {
		get { return _maxClaims; }
	}
	public HashSet<CharacterBehaviour> Claimers { get; private set; }

	private void Awake() {
		myTransform = transform;
	}

	private void OnEnable() {
		Claimers = new HashSet<CharacterBehaviour>();
		WasLootet = false;
		// onEnable and startImpl are hooks for subclasses, called from the private Unity messages
		// here.
		onEnable();
	}

	protected virtual void onEnable() {
	}

	void Start() {
		startImpl();
	}

	protected virtual void startImpl() {
	}

	public void PlayLootSound() {
		if (lootingSound != null)
		{
			GameObjectSingleton<SoundSpawner>.Instance.PlaySound(lootingSound, myTransform.position);
		}
	}

	public void DraggedToCharacter(CharacterBehaviour character) {
		var lootSack = character.GetComponent<LootSack>();
		if (lootSack != null) {
			Loot(lootSack);
		}
	}

	public virtual void Loot(LootSack looter) {
		// The looter is stored even when the item was already looted, so it always holds the last
		// caller.
		this.looter = looter;
		if (WasLootet) {
			return;
		}
		// Set before lootImpl, so a second Loot call, including one made from lootImpl, returns
		// early.
		WasLootet = true;

		lootImpl();
	}

	protected virtual void lootAnimation(bool destroy = true, System.Action nonDestroyFinishCallback = null) {
		PlayLootSound();
		// Scales to zero over half a second with an InOutExpo ease. With destroy false the object
		// stays at zero scale and only the callback runs.
		myTransform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InOutExpo).OnComplete(
				() => {
				if (destroy) {
							GameObjectSingleton<DDPoolFactory>.Instance.Pool.ReturnInstance(myTransform);
						} else {
							nonDestroyFinishCallback?.Invoke();
						}
				});
	}
}
