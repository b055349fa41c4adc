using UnityEngine;

public class BananaAchievement : AbstractAchievement
{
    public static bool exploded;

    public void Explode()
    {
        exploded = true;
        CheckAchievement();
    }

    public override void CheckAchievement()
    {
        if (exploded)
        {
            Unlocked = true;
        }
    }
}
