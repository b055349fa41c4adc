using Sirenix.OdinInspector;
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "RA/AchievementData", order = 500)]
public class AchievementData : ScriptableObject, IEncyclopediaEntry
{
    [Sirenix.OdinInspector.PreviewField]
    [SerializeField]
    private Sprite icon;
    public Sprite Icon { get { return icon; } }

    [SerializeField]
    private string title = "Achievements/";
    public string Name { get { return Loca.Get(this.title); } }

    [SerializeField]
    private string description = "Achievements/";
    public string Description { get { return Loca.Get(this.description); } }

    [SerializeField]
    private string id;
    public string Id
    {
        get
        {
            var split = id.Split('.');
            return split[split.Length - 1];
        }
    }

    public string AchievementId
    {
        get
        {
            return id;
        }
    }
}
