using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Achievement List")]
public class AchievementList : AbstractScriptableObjectDatabase
{
}
