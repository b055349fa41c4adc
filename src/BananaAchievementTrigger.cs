using UnityEngine;

public class BananaAchievementTrigger : MonoBehaviour
{
    private Explodable explodable;

    private void Start()
    {
        if (BananaAchievement.exploded)
        {
            return;
        }
        explodable = GetComponent<Explodable>();
        explodable.OnExploded += OnExploded;
    }

    private void OnDestroy()
    {
        if (explodable != null)
        {
            explodable.OnExploded -= OnExploded;
        }
    }

    private void OnExploded()
    {
        if (BananaAchievement.exploded)
        {
            return;
        }
        var ach = FindObjectOfType<BananaAchievement>();
        if (ach != null)
        {
            ach.Explode();
        }
    }
}
