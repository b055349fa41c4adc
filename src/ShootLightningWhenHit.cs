/*
 * Listens for damage to the parent character and, when the hit came from a StupidEnemy, rolls a 50
 * percent chance to call lightning on one enemy. Candidates come from a 2D overlap circle of the
 * serialized range around the character, filtered to objects that carry IEnemy. The spawned
 * strike's damage scales with the character's level.
 */
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class ShootLightningWhenHit : MonoBehaviour {
	private CharacterBehaviour myChar;

	[SerializeField] private float range;
	[SerializeField] private GameObject LightningPrefab;

	public float Chance {
		get { return 0.5f; }
	}

	private void Start() {
		myChar = GetComponentInParent<CharacterBehaviour>();
		myChar.ReceivedDamage += OnHit;
	}

	private void OnHit(IDamagable arg1, Damage arg2) {
		float p = Random.Range(0f, 1f);
		if ((arg2.dealer as StupidEnemy) == null) {
			return;
		}

		if (p <= Chance) {
			var targets = Physics2D.OverlapCircleAll(myChar.transform.position, range)
				.Select(c => c.GetComponent<IEnemy>())
				.Where(c => c != null)
				.Select(c => (c as MonoBehaviour).transform)
				.ToList();

			for (int i = 0; i < 1; i++) {
				if (targets.Count == 0) {
					return;
				}

				var randomIndex = Random.Range(0, targets.Count);
				var target = targets[randomIndex];
				if (target != null) {
					var lightningStrike = Instantiate(LightningPrefab, target.position, Quaternion.identity);
					// Level 2 gives 25 * 3 = 75 damage.
					lightningStrike.GetComponentInChildren<LightningStrike>().Damage =
						25 * (1 + myChar.Character.Stats.Level);
				}

				targets.RemoveAt(randomIndex);
			}
		}
	}
}
