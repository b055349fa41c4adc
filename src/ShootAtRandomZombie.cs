/*
 * During running waves, fires a bullet at the nearest StupidEnemy within searchRadius of the
 * character, at an interval that shortens with level. Target and direction are measured from the
 * character's position, while the bullet spawns at this object's position.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class ShootAtRandomZombie : MonoBehaviour
{
    [SerializeField] Bullet bullet;
    [SerializeField] float bulletDamage;
    RAGameManager gameManager;
    CharacterBehaviour myCharacter;
    Collider2D mycollider;
    /// <summary>
    /// Level 6 gives 15 seconds; the value is read on each cycle.
    /// </summary>
    public float Delay { get => 21 - myCharacter.Character.Stats.Level; }
    [SerializeField] float searchRadius;
    [SerializeField] float speed;
    private void OnEnable()
    {
        gameManager = RAGameManager.FindInstance();
        myCharacter = GetComponentInParent<CharacterBehaviour>();
        mycollider = myCharacter.GetComponent<Collider2D>();
        StartCoroutine(shootAtZombie());
    }

    IEnumerator shootAtZombie()
    {
        while (true) { 
            yield return new WaitForSeconds(Delay);
            if (gameManager.WaveInfo.IsWaveRunning)
            {
                var myCharacterPosition = myCharacter.Position;
                // Checks every collider in the circle, with no layer mask, and keeps the closest
                // StupidEnemy.
                StupidEnemy zombie = Physics2D.OverlapCircleAll(myCharacterPosition, searchRadius).Select((t) => t.GetComponent<StupidEnemy>()).Where((t) => t != null).OrderBy(t => (Vector2.Distance(t.transform.position,myCharacterPosition))).FirstOrDefault();
                if (zombie == null)
                {
                    // With no target, this cycle is skipped and the full delay is waited again.
                    continue;
                }
                Bullet b = Instantiate(bullet, transform.position, Quaternion.identity);
                Vector3 viewDir = zombie.Position - myCharacterPosition;
                Damage d = new Damage { damage = bulletDamage, damageType = DamageType.Normal, direction = viewDir, dealer = myCharacter, origin = myCharacterPosition };
                // The character's own collider is passed as a one-element array, along with the
                // direction, speed, damage record and searchRadius.
                b.ShootBullet(new Collider2D[1] { mycollider }, viewDir, speed, d,searchRadius);
            }
        }
    }
}
