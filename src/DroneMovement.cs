/*
 * Moves a drone after the team leader, or after OverRideCharacter when one is set. findLeader
 * picks the first alive survivor flagged as leader and subscribes to its damage, so a new leader
 * is looked up once that one is completely damaged. Update picks a random point within half the
 * leash range of the leader when the leader is visible and too far away, or when the current point
 * is reached. It then moves toward that point with a speed that grows with distance.
 */
using System.Linq;
using UnityEngine;

public class DroneMovement : MonoBehaviour
{

    #region Properties

    public CharacterBehaviour MyLeader
    {
        get
        {
            // The setter writes only myleader, so an override hides the found leader but does not
            // replace it.
            if (OverRideCharacter == null)
            {
                return myleader;
            }
            return OverRideCharacter;
        }

        set
        {
            myleader = value;
        }
    }
    public CharacterBehaviour OverRideCharacter;

    #endregion Properties

    #region Methods

    private void Start()
    {
        myTransform = transform;
        findLeader();
    }

    private void OnDestroy()
    {
        if (myleader != null)
        {
            myleader.ReceivedDamage -= checkIfLeaderDied;
        }
        if (OverRideCharacter != null)
        {
            OverRideCharacter.ReceivedDamage -= checkIfLeaderDied;
        }
    }

    private void checkIfLeaderDied(IDamagable arg1, Damage arg2)
    {
        // MyLeader may be the override, so the check and the unsubscribe act on whichever
        // character is currently followed.
        if (!MyLeader.IsCompletelyDamaged)
        {
            return;
        }
        MyLeader.ReceivedDamage -= checkIfLeaderDied;
        findLeader();
    }

    private void findLeader()
    {
        MyLeader = GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam.FirstOrDefault(t => t.Character.Stats.IsLeader);
        if (MyLeader != null)
        {
            MyLeader.ReceivedDamage += checkIfLeaderDied;
            currentTargetPosition = MyLeader.OnGridPosition;
        }
        else
        {
            // With no leader found, the drone targets its own position and Update returns early
            // until a leader exists.
            currentTargetPosition = myTransform.position;
        }
    }

    private void Update()
    {
        if (MyLeader == null || MyLeader.Equals(null))
        {
            return;
        }
        Vector3 myPos = myTransform.position;
        Vector3 leaderPos = MyLeader.OnGridPosition;
        float dist = Vector2.Distance(myPos, leaderPos);
        if (MyLeader.IsVisible && dist > leaderLeashRange)
        {
            currentTargetPosition = leaderPos + (Vector3)UnityEngine.Random.insideUnitCircle * leaderLeashRange / 2;
        }
        Vector3 dir = currentTargetPosition - myPos;
        float distAtt = Vector2.Distance(myPos, currentTargetPosition);
        // Within 0.5 units the point counts as reached, and a new one near the leader is chosen.
        if (distAtt > 0.5f)
        {
            // Speed lerps from a tenth of movementSpeed to full speed at 10 units, and is clamped
            // beyond that. With speed 1 and 5 units left, the drone moves 0.55 units per second.
            myTransform.Translate(Mathf.Lerp(movementSpeed * 0.1f, movementSpeed, distAtt / 10) * Time.deltaTime * dir.normalized);
        }
        else
        {
            currentTargetPosition = leaderPos + (Vector3)UnityEngine.Random.insideUnitCircle * leaderLeashRange / 2;
        }
    }

    #endregion Methods

    #region Fields

    [SerializeField]
    private float movementSpeed = 1;

    private Vector3 currentTargetPosition;

    private RAGameManager gameManager;

    [SerializeField]
    private float leaderLeashRange;

    private Transform myTransform;

    private CharacterBehaviour myleader;

    #endregion Fields
}
