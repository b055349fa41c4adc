/*
 * A boarded-up secret that needs neededHits damage hits, each of which knocks off one board, and
 * whose last hit reveals a hidden LootableHouse. Setup has to run first: it sizes a collider to
 * the parent's rect, finds the door, moves the door boards onto it, links the boards' sort order
 * to the door sprite and prepares the house while keeping it inactive. On completion it plays a
 * sound, invokes onCompletelyDamaged, forwards the house's Looted event as SecretLooted and turns
 * on every LootShine in the surrounding map piece.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

public class SecretLootable : MonoBehaviour, IDamagable {
	public UnityEvent onCompletelyDamaged;
	/// <summary>
	/// With neededHits 4 and currentHits 1, RemainingLifePercentage below is 0.75.
	/// </summary>
	public bool IsCompletelyDamaged { get { return currentHits >= neededHits; } }

	[SerializeField] private int neededHits;
	private int currentHits;

	[SerializeField] private GameObject doorBoards;
	[SerializeField] private GameObject[] blockingboards;
	[SerializeField] private GameObject lootableHouse;
	[SerializeField] private Transform door;
	
	[SerializeField] private VariableSound impactSound;
	[SerializeField] private VariableSound secretFound;

	public event Action<IDamagable, Damage> ReceivedDamage;
	public event Action SecretLooted;
	public event Action<IDamagable, Damage> BeforeDamage;

	public void Setup() {
		var col = gameObject.AddComponent<BoxCollider2D>();

		var rect = transform.parent.GetComponent<RectTransform>();
		col.size = rect.rect.size;

		// Door lookup order: the serialized door, then a LootableHouseDoorTarget among the
		// parent's children, then the first child whose name contains "door".
		if (door == null) {
			var target = transform.parent.GetComponentInChildren<LootableHouseDoorTarget>();
			if (target == null) {
				door = transform.parent.GetComponentsInChildren<Transform>()
					.FirstOrDefault(t => t.gameObject.name.Contains("door"));
			}
			else {
				door = target.transform;
			}
		}

		doorBoards.transform.position = door.position;

		if (door.GetComponent<LootableHouseDoorTarget>() == null) {
			door.gameObject.AddComponent<LootableHouseDoorTarget>();
		}

		foreach (var board in blockingboards) {
			var perspectiveMod = board.GetComponent<PerspectiveSortOrder>();
			perspectiveMod.LinkTo = door.GetComponentInChildren<SpriteRenderer>();
			perspectiveMod.LinkToAdd = 1;
		}

		setupLootableHouse();
	}

	public float RemainingLifePercentage { get { return 1f - (float) currentHits / neededHits; } }

	public Vector3 Position { get { return transform.position; } }

	void setupLootableHouse() {
		lootableHouse.transform.parent = transform.parent;
		var house = lootableHouse.GetComponent<LootableHouse>();
		house.UseHouseFeedback = false;
		// The house is activated only long enough for SetupHouse and is left inactive here.
		lootableHouse.SetActive(true);
		house.SetupHouse();
		lootableHouse.SetActive(false);
	}

	public void DealDamage(Damage damage) {
		// Hits after completion are ignored. BeforeDamage fires before the counter increments.
		if (IsCompletelyDamaged) {
			return;
		}
		BeforeDamage?.Invoke(this, damage);
		currentHits++;

		showDamage();

		if (IsCompletelyDamaged) {
			GameObjectSingleton<SoundSpawner>.Instance.PlaySound(secretFound, transform.position);
			onCompletelyDamaged.Invoke();
			var house =lootableHouse.GetComponent<LootableHouse>();
			house.Looted += secretHouseLoot;

			var mapPiece = GetComponentInParent<MapGeneration.CompositePrefab>();

			if (mapPiece != null) {
				foreach (var lootShine in mapPiece.GetComponentsInChildren<LootShine>(true)) {
					lootShine.gameObject.SetActive(true);
					lootShine.AssignLootable(house);
				}
			}
		}
	}

	void secretHouseLoot(ProgressLootable obj) {
		SecretLooted?.Invoke();
	}

	void showDamage() {
		// Hit n removes board n-1, so blockingboards needs at least neededHits entries.
		if (blockingboards[currentHits - 1] == null) {
			return;
		}
		GameObjectSingleton<SoundSpawner>.Instance.PlaySound(impactSound, transform.position);
		var hitBoard = blockingboards[currentHits - 1];
		// The board jumps to a random point within 2 units of this object, then fades out over one
		// second.
		hitBoard.transform.DOJump((Vector3) ((Vector2) transform.position + Random.insideUnitCircle * 2), 2, 2, .33f)
			.OnComplete(() => {
				hitBoard.GetComponent<SpriteRenderer>().DOFade(0, 1);
			});
	}
}
