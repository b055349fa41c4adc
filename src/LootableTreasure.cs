/*
 * Keeps a treasure only if an alive team survivor has the required skill as MaxLevelSkillId;
 * otherwise Start destroys it. The loot count follows that survivor's level, and finishing the
 * looting hides the visual holder.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LootableTreasure : ProgressLootable
{
    [SerializeField] AbstractCharacterSkill neccessarySkill;
    [SerializeField] GameObject prefabLoot;
    [SerializeField] GameObject visualLootHolder;
    void Start()
    {
        foreach(var s in GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam)
        {
            if(s.Character.Stats.MaxLevelSkillId == neccessarySkill.SkillId)
            {
                List<GameObject> pre = new List<GameObject>();
                // The loop runs Level + 1 times, so level 2 yields three copies of prefabLoot.
                for (int i = 0; i <= s.Character.Stats.Level;i++)
                {
                    pre.Add(prefabLoot);
                }
                ContainedPrefabs =  pre.ToArray();
                
                // Only the first matching survivor counts.
                return;
            }
        }
        Destroy(gameObject);
    }
    protected override void onFinishedLooting()
    {
        visualLootHolder.SetActive(false);
    }

    protected override void onStartUnlocking(CharacterBehaviour character)
    {
        assignLooter(character);
    }
}
