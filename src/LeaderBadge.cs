/*
 * Keeps a badge active only on the character the leader manager reports as current leader. That
 * character is resolved from a parent portrait or from a parent CharacterBehaviour.
 */
using UnityEngine;

public class LeaderBadge : MonoBehaviour
{
    private CharacterBehaviour character;
    private LeaderManager leaderManager;

    [SerializeField] private bool treatAsPortrait;
    
    private bool hasSetup;
    
    // Start is called before the first frame update
    void Start()
    {
        // Unity calls OnEnable before the first Start, so hasSetup keeps OnEnable from using
        // leaderManager before it is assigned.
        if (hasSetup)
            return;
        
        if (treatAsPortrait)
            character = GetComponentInParent<CharacterPortrait>().CharacterReference;
        else
            character = GetComponentInParent<CharacterBehaviour>();
        
        leaderManager = SingletonLookup.Instance.InstanceOfType<LeaderManager>();
        // The badge switches itself off, but this subscription survives that, so the badge can
        // turn itself back on when leadership changes.
        leaderManager.NewLeaderAssigned += NewLeaderAssigned;

        NewLeaderAssigned(leaderManager.CurrentLeader);

        hasSetup = true;
    }

    private void OnEnable()
    {
        if (!hasSetup)
            return;
        
        NewLeaderAssigned(leaderManager.CurrentLeader);
    }

    private void OnDestroy()
    {
        if (leaderManager != null)
        {
            leaderManager.NewLeaderAssigned -= NewLeaderAssigned;
        }
    }

    private void NewLeaderAssigned(CharacterBehaviour newLeader)
    {
        if (newLeader == null)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(newLeader == character);
    }
}
