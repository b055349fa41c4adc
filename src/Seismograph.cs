/*
 * When the linked AirstrikeLauncher fires and the component is active, every damagable registered
 * with the KillObserver takes Damage as normal damage one second later, with this component as the
 * dealer. The list is copied first, so objects registered after that moment are not hit. The delay
 * uses DOTween's default unscaled timing.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

public class Seismograph : MonoBehaviour, IDamageDealer {
	[SerializeField] private int damage;
	[SerializeField] private bool isActive;
	[SerializeField] private AirstrikeLauncher launcher;
	private KillObserver killObserver;

	public int Damage {
		get { return damage; }
		set { damage = value; }
	}
	
	public bool IsActive
	{
		get { return isActive; }
		set { isActive = value; }
	}
	
	private void Start() {
		launcher.AirstrikeLaunched += DamageMap;
		killObserver = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<KillObserver>();
	}

	private void OnDestroy() {
		if (launcher != null) {
			launcher.AirstrikeLaunched -= DamageMap;
		}
	}

	private void DamageMap(Vector3 obj) {
		if (!IsActive) {
			return;
		}

		var damagables = killObserver.RegistereDamagables.ToArray();
		for (var i = 0; i < damagables.Length; i++) {
			var damagable = damagables[i];
			// damagable is declared inside the loop, so each callback hits its own target.
			DOVirtual.DelayedCall(1.0f, () => { damagable.DealDamage(new Damage {damage = this.Damage, damageType = DamageType.Normal, dealer = this}); });
		}
	}
}
