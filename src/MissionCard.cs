/*
 * Fills a mission selection card from an IMission. Map missions get size, loot and difficulty bars
 * and a colour taken from the threat level, and rare maps use their own colour instead. Final-wave
 * missions hide the size and loot bars and show the boss icon. The description shows the picked
 * modifier event when there is one, otherwise the mission description, and a counter shows the
 * votes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class MissionCard : AbstractMissionCard
{
    [Header("Stats Panel")]
    [SerializeField]
    private GameObject statsObject;

    [SerializeField]
    protected MissionCardStatBar sizeBar;

    [SerializeField]
    protected MissionCardStatBar lootBar;

    [SerializeField]
    protected MissionCardStatBar difficultyBar;

    [Header("Difficulty And Color")]
    [SerializeField]
    protected Color defaultColor;

    [SerializeField]
    protected Color[] difficultyColors;

    [SerializeField]
    protected Color rareColor;

    [Header("Boss Zombie")]
    [SerializeField]
    private GenericSpawnEvent bossReference;

    [SerializeField]
    private Image bossField;

    [Header("Other")]
    [SerializeField]
    private TextMeshProUGUI voteField;

    [SerializeField]
    private GameObject voteObject;

    [SerializeField]
    protected Image cardBackground;

    [SerializeField]
    protected TextMeshProUGUI descriptionField;

    public int Votes { get; set; }

    public override void ApplyMission(IMission mission)
    {
        base.ApplyMission(mission);
        // Votes restart at zero for each new mission, which also hides the vote counter.
        SetVotes(0);
        var color = defaultColor;

        var mapMission = mission as IMapMission;
        statsObject.SetActive(mapMission != null);
        if (mapMission != null)
        {
            sizeBar.SetFill((int)mapMission.MapSettings.size);
            lootBar.SetFill((int)mapMission.MapSettings.lootNiveu);
            difficultyBar.SetFill((int)mapMission.MapSettings.threatLevel);
            // threatLevel is 1-based: a level of 3 picks difficultyColors[2], so the array needs
            // one entry per level starting from 1.
            color = difficultyColors[(int)mapMission.MapSettings.threatLevel - 1];
            if (mapMission.MapSettings.isRare)
            {
                color = rareColor;
            }

            if (mission is FinalWaveMission)
            {
                lootBar.gameObject.SetActive(false);
                sizeBar.gameObject.SetActive(false);
                // The boss icon comes from the first prefab of the spawn event and is shown only
                // when that prefab has an IEnemy component.
                var bossPrefab = bossReference.GetFirstSpawn();

                IEnemy boss = bossPrefab.GetComponent<IEnemy>();
                if (boss != null)
                {
                    bossField.sprite = boss.TypeStats.Icon;
                    bossField.gameObject.SetActive(true);
                    bossField.SetNativeSize();
                }
            }
        }

        var eventText = mission as IMapEventSpecifier;
        if (eventText != null && eventText.PickedModifierEvent != null)
        {
            descriptionField.text = eventText.PickedModifierEvent.EventDescription.ToUpper();
        }
        else
        {
            descriptionField.text = mission.Description.ToUpper();
        }
        
        cardBackground.color = color;
        descriptionField.color = color;
    }

    public void SetVotes(int amount)
    {
        Votes = amount;
        if (Votes == 0)
        {
            voteObject.SetActive(false);
            return;
        }
        // One vote uses the singular term, and any other non-zero count, such as 4, goes into the
        // "x_votes" format.
        voteField.text = Votes == 1 ? Loca.Get("Twitch/1_vote") : string.Format(Loca.Get("Twitch/x_votes"), Votes);
        voteObject.SetActive(true);
    }
}
