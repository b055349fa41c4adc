using UnityEngine;

[CreateAssetMenu(menuName = "RA/AchievementMapping", order = 499)]
public class AchievementUnlockMappingList : ScriptableObject
{
    [SerializeField]
    private AchievementUnlockMapping[] mappings;
    public AchievementUnlockMapping[] Mappings { get { return mappings; } }
}
