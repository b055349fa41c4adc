/*
 * Base asset for a character skill: it holds the icon, id, name, a base value and a per-level
 * value, and localization keys for a static or a dynamic description. Subclasses apply the effect
 * through EnableSkill and refresh it through UpdateValues. The description methods fill the
 * dynamic localized template's {0} in one of two ways: with the value reached at a given level, or
 * with a bracketed base plus per-level calculation. Every number passes through FormatValue, which
 * reads the serialized valueType.
 */
using UnityEngine;

public abstract class AbstractCharacterSkill : ScriptableObject {
    public Sprite SkillIcon;
    public string SkillId;
    public string SkillName;

    [Header("Values")]
    public float SkillBaseValue;
    public float SkillPerLevelValue;

    [SerializeField] private DisplayValueType valueType;

    [Header("Description")]
    public string StaticSkillDescription;
    public string DynamicSkillDescription;

    private const string calculationColor = "#A99F78";

    /// <summary>
    /// Picks the minus key for a negative per-level value, while GetCalculationString passes the
    /// absolute amount, so the sign comes only from the chosen localized text.
    /// </summary>
    public string SkillCalculationAdjustment => SkillPerLevelValue >= 0 ? Loca.Get("survivor_skills/x_per_level") : Loca.Get("survivor_skills/x_per_level_minus");

    /// <summary>
    /// executes skill effect
    /// </summary>
    /// <param name="character"></param>
    public abstract void EnableSkill(CharacterBehaviour character);
    public abstract void UpdateValues(CharacterBehaviour character);


    public string GetSkillDescription() {
        // With no dynamic description set, the static text is returned without any numbers.
        if (DynamicSkillDescription == string.Empty) {
            return Loca.Get(StaticSkillDescription);
        }
        // base and leveling value bracketed

        string skillCalculationString = GetCalculationString(true, true);
        return string.Format(Loca.Get(DynamicSkillDescription), skillCalculationString);
    }

    public string GetDynamicDescription(int characterLevel) {
        return GetDynamicDescription(characterLevel, "", false);
    }

    public string GetDynamicDescription(int characterLevel, string color, bool wrapInTags = true) {

        if (DynamicSkillDescription == string.Empty)
        {
            return Loca.Get(StaticSkillDescription);
        }

        // base and leveling value bracketed
        string result = FormatValue(SkillBaseValue + SkillPerLevelValue * characterLevel);
        // Wrapping is bold inside color; the two-argument overload passes false, so there the
        // color string is ignored.
        if (wrapInTags) {
            result = string.Format(@"<b>{0}</b>", result);
            result = string.Format(@"<color={0}>{1}</color>", color, result);
        }
        return string.Format(Loca.Get(DynamicSkillDescription), result);
    }


    /// <summary>
    /// Formats the skill stat to add per levle calculation:
    /// 
    /// </summary>
    /// <param name="baseValue"></param>
    /// <returns></returns>
    public string AddCalculation(bool baseValue)
    {
        // Returns an empty string rather than a blank line when the skill has no dynamic
        // description.
        if (DynamicSkillDescription == string.Empty)
        {
            return "";
        }
        return "\n" + string.Format(@"<color={0}>{1}</color>", calculationColor, GetCalculationString(baseValue, true));
    }

    /// <summary>
    /// Calculation string that is used to show the value beneath current and next skill value
    /// </summary>
    /// <param name="baseValue"></param>
    /// <param name="brackets"></param>
    /// <returns></returns>
    private string GetCalculationString(bool baseValue, bool brackets) {
        // Built as an optional formatted base value plus a space, then the per-level phrase, e.g.
        // "(10% " followed by the localized phrase for "2%".
        string calculation = "";
        if (baseValue) {
            calculation = calculation + FormatValue(SkillBaseValue) + " ";
        }
        calculation = calculation + string.Format(SkillCalculationAdjustment, FormatValue(Mathf.Abs(SkillPerLevelValue)));
        if (brackets)
        {
            return string.Format("({0})", calculation);
        }
        else return calculation;
    }

    public enum DisplayValueType
    {
        Percentage,
        FlatNumber,
        Seconds
    }

    private string FormatValue(float input)
    {
        // Percentage appends a percent sign, Seconds uses a localized format string, and
        // FlatNumber or any unlisted value uses plain ToString.
        switch (valueType)
        {
            case DisplayValueType.Percentage:
                return string.Format("{0}%", input);
            case DisplayValueType.Seconds:
                return string.Format(Loca.Get("weapon_stats/stat_seconds"), input);
            case DisplayValueType.FlatNumber:
            default:
                return input.ToString();
        }
    }
}
