/*
 * Replaces the character's head with a pumpkin that it throws every 15 seconds during a wave at
 * the nearest StupidEnemy within radius, where it explodes. Start swaps the body sprites to
 * headless ones and caches the head's parent, local pose and sort settings. Update regrows the
 * head half an interval after a throw and launches it once the full interval has passed. The
 * tween's completion hides the head and puts it back; lastTime, set at launch, drives both timers.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class PumpkinHead : MonoBehaviour
{
    CharacterBehaviour myChar;
    public float Intervall { get => 15f; }
    [SerializeField] float radius = 7f;
    private float lastTime;
    RAGameManager gameManager;
    [SerializeField] Transform head;
    [SerializeField] Explodable explosion;
    [SerializeField] float damageRadius;
    [SerializeField] int damage;
    [SerializeField] SpriteRenderer headRenderer;
    [SerializeField] Sprite[] possibleHeads;
    [SerializeField] Sprite headlessSprite;
    Vector3 originalHeadPosition;
    Quaternion originalRotation;
    Transform targetParent;
    Transform sortOverRidePoint;
    Vector3 originalSortPointPos;
    PerspectiveSortOrder headSortOrder;
    Renderer oldHeadLInk;
    private void Start()
    {
        var charTransform = GetComponentInParent<CharacterBehaviour>().GetComponentInChildren<MovementAnimation>().transform;
        foreach (var r in charTransform.GetComponentsInChildren<SpriteRenderer>())
        {
            r.sprite = headlessSprite;
        }
        // This is set after the loop so the chosen head is not replaced by headlessSprite.
        headRenderer.sprite = possibleHeads[Random.Range(0, possibleHeads.Length)];
        headSortOrder = head.GetComponent<PerspectiveSortOrder>();
        oldHeadLInk = headSortOrder.LinkTo;
        transform.SetParent(charTransform);
        myChar = GetComponentInParent<CharacterBehaviour>();
        gameManager = RAGameManager.FindInstance();
        var headTransform = head.transform;
        originalHeadPosition = headTransform.localPosition;
        originalRotation = headTransform.localRotation;
        targetParent = head.parent;
        sortOverRidePoint = headTransform.GetChild(0);
        originalSortPointPos = sortOverRidePoint.transform.localPosition;
    }

    private void Update()
    {
        var headGameObject = head.gameObject;

        // This runs outside waves too, so a thrown head reappears 7.5 seconds after launch and
        // scales up over one second.
        if (lastTime + Intervall/2f <= Time.time && !headGameObject.activeSelf)
        {
            headRenderer.sprite = possibleHeads[Random.Range(0, possibleHeads.Length)];
            headGameObject.SetActive(true);
            head.localScale = Vector3.zero;
            head.DOScale(1f, 1f).SetEase(Ease.OutBack);
            headSortOrder.LinkTo = oldHeadLInk;
        }
        if (!gameManager.WaveInfo.IsWaveRunning)
        {
            return;
        }

        if (lastTime + Intervall > Time.time)
        {
            return;
        }
        if (!headGameObject.activeSelf)
        {
            headGameObject.SetActive(true);
            
        }

        var myCharPosition = myChar.Position;
        var enemy = Physics2D.OverlapCircleAll(myCharPosition,radius).Select<Collider2D,StupidEnemy>((t)=>t.GetComponent<StupidEnemy>()).Where<StupidEnemy>((t) => t != null).OrderBy<StupidEnemy,float>((t)=> Vector2.Distance(t.transform.position, myCharPosition)).FirstOrDefault();
        // With no target, lastTime stays unchanged and the search repeats next frame.
        if(enemy == null)
        {
            return;
        }
        var enemyTransform = enemy.transform;
        // Detaching the head and clearing its sort link let it fly in world space; the values
        // cached in Start restore it afterwards.
        head.SetParent(null);
        headSortOrder.LinkTo = null;
        sortOverRidePoint.localPosition = Vector3.zero;
        // Flight time scales with distance: with radius 7, an enemy 3.5 away gives 0.875 seconds,
        // and Lerp clamps anything beyond radius.
        float duration = Mathf.Lerp(.25f, 1.5f, Vector3.Distance(transform.position, enemyTransform.position)/radius);
        // The landing point is fixed at launch; the explosion uses the enemy's current position,
        // or the head's if the enemy was destroyed.
        head.DOJump(enemyTransform.position,3f, 1, duration).SetEase(Ease.Linear).OnComplete(() =>
        {
            // Damage is (level + 1) * 20, so 60 at level 2.
            Instantiate(explosion, enemyTransform != null ? enemyTransform.position : head.position, Quaternion.identity).Explode(damageRadius,(myChar.Character.Stats.Level + 1) * 20, myChar);
            //Head
            headGameObject.SetActive(false);
            head.SetParent(targetParent);
            var headTransform = head.transform;
            headTransform.localPosition = originalHeadPosition;
            headTransform.localRotation = originalRotation;
            sortOverRidePoint.localPosition = originalSortPointPos;
        });
        lastTime = Time.time;
    }

}
