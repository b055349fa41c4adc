/*
 * Tracks a character's level, experience and special skill. Start syncs the badge level to the
 * stored level and activates the skin's skill, or a fallback skill picked from non-special skins
 * with a seeded random. RewardXP adds scaled experience and calls IncreaseLevel once the threshold
 * is met. Below maxLevel, a level-up raises Level and BadgeLvl and refreshes the skill; at the cap
 * it only raises OverLevel. The level-up effect damages and shoves nearby enemies.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CharacterRank : MonoBehaviour, IBadgeLevel
{
    int _badgeLvl;
    [SerializeField]
    int levelUPEndDamage = 20;

    [SerializeField]
    int levelUpInitialDamage = 10;

    [SerializeField]
    int levelUpPushRange = 3;

    [SerializeField]
    float pushforce = 2f;

    [SerializeField]
    float xpMultiplier = 1f;

    [SerializeField]
    RunSpecializationSignatureFilter skinLookup;

    CharacterBehaviour character;
    CharacterStats characterStats;

    [SerializeField]
    VariableSound levelUpSound;

    [SerializeField]
    LayerMask mask;
    Transform myCharTransform;

    [SerializeField]
    ParticleSystem particle;

    [SerializeField]
    Image skillIcon;

    /// <summary>
    /// Levels below 19 raise stats and badge; at 19 or above only OverLevel grows.
    /// </summary>
    public static int maxLevel = 19;

    /// <summary>
    /// Returns true for every character; the argument is not read.
    /// </summary>
    public static bool CanCharacterBeUpgraded(CharacterBehaviour character)
    {
        return true;
    }

    public float XpMultiplier { get => xpMultiplier; set => xpMultiplier = value; }
    public AbstractCharacterSkill CurrentCharacterSkill { get; set; }

    public int BadgeLvl
    {
        get
        {
            return _badgeLvl;
        }
        // Every assignment raises BadgeLevelChanged, even when the value is unchanged.
        private set
        {
            _badgeLvl = value;
            BadgeLevelChanged?.Invoke();
        }
    }

    void Start()
    {
        BadgeLvl = 0;
        BadgeLevelChanged?.Invoke();
        character = GetComponentInParent<CharacterBehaviour>();
        characterStats = character.Character.Stats;
        // The push centre is the first child collider's transform, not the character root.
        myCharTransform = character.GetComponentInChildren<Collider2D>().transform;

        applyCurrentCharacterState();
    }

    void applyCurrentCharacterState()
    {
        // Copies the saved level so a restored character shows its badge at once.
        BadgeLvl = characterStats.Level;

        CharacterSkinDefinition skin = character.Character.Representation.Skin;
        var skill = skin.Skill;
        if(skill == null){
            // The seed is the run seed plus the skin id's hash, so the same skin gets the same
            // fallback skill for the same seed.
            var random = new RandomNumberGeneration.Random(RunStateFactory.Instance.RandomGeneratorForRun.Seed + skin.Id.GetHashCode());
            var specSkins = skinLookup.Objects<CharacterSkinDefinition>().Where(t => !t.IsSpecialSkin).ToArray();
            skill = specSkins[random.Next(0, specSkins.Length)].Skill;
        }

        if (skill != null)
        {
            activateSkill(skill);
        }
    }

    public void RewardXP(int amount)
    {
        // We make sure our supervivor doesn't get promoted while we do the tutorial
        if (GameObjectSingleton<TutorialManager>.Instance.Active &&
            GameObjectSingleton<TutorialManager>.Instance.currentState == TutorialState.BusBreakdown)
        {
            return;
        }

        // Gain experience
        characterStats.Experience += (int)(amount * xpMultiplier);

        // Level up if experience is highe than max required xp
        if (characterStats.Experience < characterStats.RequiredExperienceForNextLevel) return;

        IncreaseLevel();
        // Surplus is dropped and at most one level is gained per call: with 100 required, 90 + 30
        // gives one level and leaves 0 XP.
        characterStats.Experience = 0;
    }

    [Sirenix.OdinInspector.Button]
    public void IncreaseLevel()
    {
        IncreaseLevelWithoutEffect();
        levelUpEffect();
    }

    public void IncreaseLevelWithoutEffect()
    {
        if (characterStats.Level < maxLevel)
        {
            increaseStats();
            // Requires activateSkill to have set CurrentCharacterSkill during Start.
            CurrentCharacterSkill.UpdateValues(character);
        }
        else
        {
            increaseOverLevel();
        }
    }

    void activateSkill(AbstractCharacterSkill skill)
    {
        CurrentCharacterSkill = skill;
        skillIcon.sprite = skill.SkillIcon;
        skillIcon.SetNativeSize();
        skill.EnableSkill(character);
        characterStats.MaxLevelSkillId = skill.SkillId;
    }

    public void levelUpEffect()
    {
        // effect
        GameObjectSingleton<SoundSpawner>.Instance.PlaySound(levelUpSound, transform.position);
        particle.Play();

        //Push away enemies
        LevelUpWorldSpaceFeedback.Instance.ShowEmission(character.transform.position);

        var enemies = Physics2D.OverlapCircleAll(myCharTransform.position, levelUpPushRange, mask.value);
        foreach (var collider in enemies)
        {
            var sEnemy = collider.GetComponent<StupidEnemy>();
            if (sEnemy != null)
            {
                var unitVectorFromCharToEnemy = collider.transform.position - myCharTransform.position;
                // Each enemy moves pushforce units straight away from the character: an enemy 1
                // unit right with pushforce 2 targets 3 units right. The target is then snapped to
                // the nearest pathfinding position.
                var targetPosition = collider.transform.position + unitVectorFromCharToEnemy.normalized * pushforce;
                // Clamp the target position to the allowed grid
                targetPosition = PathfindingHelper.ClosestPosition(targetPosition);

                // The damage comes in two parts: levelUpInitialDamage at once and levelUPEndDamage
                // when the 0.66 s move finishes.
                sEnemy.DealDamage(new Damage { damage = levelUpInitialDamage });

                collider.transform.DOMove(targetPosition, 0.66f).OnComplete(() =>
                {
                    sEnemy.DealDamage(new Damage { damage = levelUPEndDamage });
                });
            }
        }
    }

    void increaseStats()
    {
        BadgeLvl++;
        characterStats.Level++;
        BadgeLevelChanged?.Invoke();
    }

    void increaseOverLevel()
    {
        characterStats.OverLevel++;
    }

    public event Action BadgeLevelChanged;
}
