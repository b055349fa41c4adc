using UnityEngine;

// setups DeathGoreEffect for IEnemies
public class DeathGoreEnemySetup : MonoBehaviour {
  private void Awake() {
    var isEnemy = GetComponent<IEnemy>();
    setupDeathGore(isEnemy);

    Destroy(this);
  }

  private void setupDeathGore(IEnemy enemy) {
    // if there is already DeathGoreEffect, dont add it again
    if (GetComponent<DeathGoreEffect>() == null &&
      enemy.TypeStats != null &&
      enemy.TypeStats.GorePreset != null) {
      var deathGoreEffect = gameObject.AddComponent<DeathGoreEffect>();
      deathGoreEffect.SpriteRenderer = GetComponentInChildren<SpriteRenderer>();
      deathGoreEffect.GorePreset = enemy.TypeStats.GorePreset;
    }
  }
}
