/*
 * Tracks a level and the experience gathered toward the next one. Setting Experience raises
 * ExpChanged and checks for level-up. A level-up subtracts whole level costs, sets the new Level
 * (which resets experience to 0) and re-adds the leftover. expForLevel builds each level's cost
 * recursively from the one before, rounded to 50.
 */
using System;
using UnityEngine;

[Serializable]
public class Leveling
{
    
    public event Action<long , float> ExpChanged;
    public event Action<int> LevelChanged;

    public long BaseExperience { get; set; } = 25;
    [SerializeField] private long _experience = 0;

    public Leveling()
    {
    }

    public Leveling(int startLevel, long startExperience)
    {
        _level = startLevel;
        // Goes through the setter, so a large start value levels up right away.
        Experience = startExperience;
    }

    public long Experience {
        get => _experience;
        set {
            if (_experience == value) { return; }
            _experience = value;
            // Raised before checkLevelUp, so listeners can briefly see progress of 1 or more.
            ExpChanged?.Invoke(_experience, LevelUpProgress);
            checkLevelUp();
        }
    }

    public float LevelUpProgress {
        get {
            return GetSpecificLevelUpProgress(_experience, Level);
        }
    }

    public long ExpForNextLevel {
        get {
            int level = Level;
            return expForLevel(level);
        }
    }

    public float GetSpecificLevelUpProgress(long inputExperience, int inputLevel)
    {
        return (float) inputExperience / (float) expForLevel(inputLevel);
    }

    public long expForLevel(int level)
    {
        if (level == 1) return BaseExperience * 5;
        // With base 25, level 1 costs 125. Level 2 is 125 + 25·1·1.001² ≈ 150.05, which rounds to
        // 150. Level 3 is 150 + 25·1.5·1.001³ ≈ 187.6, which rounds to 200. Recursion depth equals
        // the level.
        return (long) (Mathf.Round((expForLevel(level - 1) + BaseExperience * (level / 2f) * Mathf.Pow(1.001f, level)) / 50)) * 50;
    }

    [SerializeField] private int _level = 1;

    public int Level {
        get => _level;
        set {
            if (_level == value) { return; }
            _level = value;
            LevelChanged?.Invoke(_level);
            // Setting Level wipes experience, which is why checkLevelUp re-adds the leftover
            // afterwards.
            Experience = 0;
                
            GameAnalyticsHelper.Design("levelup", _level);
        }
    }

    private void checkLevelUp()
    {
        long experience = Experience;
        int level = Level;
        // For example, at level 1 with 300 experience: 300 − 125 = 175 reaches level 2, and 175 −
        // 150 = 25 reaches level 3. Then 25 < 200 stops the loop.
        while (GetSpecificLevelUpProgress(experience, level) >= 1) {
            experience -= expForLevel(level);
            level += 1;
        }

        if (level > Level) {
            Level = level;
            
            // The leftover passes through the setter again, but it is below the new level's cost,
            // so no further level is gained.
            AddExperience(experience);
        }
    }

    public void AddExperience(long expToAdd)
    {
        Experience += expToAdd;
    }

    public void AddLevels(int i)
    {
        Level += i;
    }
}
