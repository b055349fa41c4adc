using System;
using System.Linq;
using UnityEngine;

public class DefeatSpecificZombieAchievement : AbstractZombieKillAchievement
{
    [SerializeField]
    private ZombieKillRequirement[] requirements;

    [Serializable]
    public class ZombieKillRequirement
    {
        public string IdSuffix;
        public ZombieType[] targetTypes;

        public bool IsValidType(ZombieType type)
        {
            return targetTypes.Contains(type);
        }

        private int currentAmount = -1;
        public int CurrentAmount
        {
            get
            {
                if (currentAmount == -1)
                {
                    currentAmount = RunRatingStatsFactory.Instance.LoadStat("killCountFor_" + IdSuffix, 0);
                }
                return currentAmount;
            }
            set
            {
                currentAmount = value;
                RunRatingStatsFactory.Instance.SaveStat("killCountFor_" + IdSuffix, currentAmount);
            }
        }

        public int TargetAmount = 1;

        public bool SatisfiedRequirement { get { return CurrentAmount >= TargetAmount; } }
    }

    protected override void OnZombieKilled(IDamagable damagable, IDamageDealer dealer)
    {
        var mono = damagable as MonoBehaviour;
        if (damagable == null)
        {
            return;
        }

        var zombie = mono.GetComponent<IEnemy>();
        if (zombie == null)
        {
            return;
        }

        var requirement = requirements.FirstOrDefault(t => t.IsValidType(zombie.TypeStats));
        if (requirement == null)
        {
            return;
        }

        requirement.CurrentAmount += 1;
        CheckAchievement();
    }

    public override void CheckAchievement()
    {
        if (requirements.All(t => t.SatisfiedRequirement))
        {
            Unlocked = true;
        }
    }
}
