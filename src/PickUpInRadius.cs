/*
 * Draws loot toward this character. Every pickUpRate seconds it scans the radius for draggable
 * loot. Each frame it pulls every scanned item this character may drag, until the item is within
 * lootActionRadius and is handed over.
 */
using System.Linq;
using UnityEngine;

public class PickUpInRadius : MonoBehaviour
{
    private float lastCheck;

    [SerializeField]
    private float lootActionRadius;

    [SerializeField]
    private LayerMask mask;

    [SerializeField]
    private float moveSpeed;

    private Transform myTransform;

    [SerializeField]
    private float pickUpRate;

    private IDraggableLoot[] pickups;

    [SerializeField]
    private float radius;
    private CharacterBehaviour myCharacter;

    private void Start()
    {
        myCharacter = GetComponent<CharacterBehaviour>();
        myTransform = transform;
    }

    private void Update()
    {
        // Between scans the cached array is reused, so loot that appears in between waits for the
        // next scan.
        if (lastCheck + pickUpRate <= Time.time)
        {
            FindPickups();
            lastCheck = Time.time;
        }

        if (pickups == null)
        {
            return;
        }

        var sp = myTransform.position;
        foreach (var draggableLoot in pickups)
        {
            // The Equals(null) test catches Unity objects destroyed since the scan, which the
            // plain null check on the interface does not.
            if (draggableLoot != null && !draggableLoot.Equals(null) && draggableLoot.IsDraggableBy(myCharacter))
            {
                var pt = (draggableLoot as MonoBehaviour).transform;
                var lp = pt.position;
                var dist = Vector2.Distance(lp, sp);
                if (dist <= lootActionRadius)
                {
                    draggableLoot.DraggedToCharacter(myCharacter);
                }
                else
                {
                    var dir = (lp - sp).normalized;
                    // Subtracting the loot-minus-character direction moves the loot toward the
                    // character, and the step grows as it gets closer. Radius 4, distance 2,
                    // moveSpeed 3 and a 0.02 s frame give 0.02 × 4 / 2 × 3 = 0.12 units.
                    pt.position -= dir * Time.deltaTime * radius /dist * moveSpeed;
                }
            }
        }
    }

    private void FindPickups()
    {
        var pickupColliders = Physics2D.OverlapCircleAll(myTransform.position, radius, mask);
        // Takes the first IDraggableLoot under each collider and drops loot flagged as blocked for
        // survivors.
        pickups = pickupColliders.Select(t => t.GetComponentInChildren<IDraggableLoot>()).Where(t => t != null && !(t is ISurvivorLootBlock b && b.IsBlockedForSurvivors)).ToArray();
    }
}
