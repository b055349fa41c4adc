using Sirenix.OdinInspector;
using System;
using System.Linq;
using UnityEngine;

public abstract class AbstractWeaponModFactory : ScriptableObject, IScriptableObjectGUID
{
    [HideInInspector]
    [SerializeField]
    private string guid;

    [SerializeField]
    private bool isEffectMod;

    [SerializeField]
    private bool notShownInStats;
    
    [SerializeField]
    [ValidateInput("modParametersValid", "Missing mod parameter or values not set.", InfoMessageType.Error)]
    private WeaponModParameter[] modParameters;
    
    [SerializeField]
    private string descriptionKey;
    [SerializeField]
    private string numberFormatKey;

    public string GUID => guid;

    public void __SetGUID(string guid)
    {
        this.guid = guid;
    }

    public bool NotShownInStats => notShownInStats;

    public bool IsEffectMod => isEffectMod;

    public WeaponModParameter[] ModParameters => modParameters;

    public WeaponModInput[] RollParameters()
    {
        WeaponModInput[] inputs = new WeaponModInput[modParameters.Length];

        // For each parameter, produce input.
        for (int i = 0; i < modParameters.Length; i++)
        {
            WeaponModParameter param = modParameters[i];
            inputs[i] = new WeaponModInput()
            {
                name = param.name,
                value = UnityEngine.Random.Range(param.minValue, param.maxValue)
            };
        }

        return inputs;
    }

    /// <summary>
    /// Gets the description for this mod from the given ranges.
    /// </summary>
    /// <param name="ranges">The min max ranges for mod parameters</param>
    /// <returns>The description</returns>
    public virtual string ModDescription(WeaponModParameter[] ranges)
    {
        string numberFormat = Loca.Get(numberFormatKey);
        string[] ranged = ranges.Select(r =>
        {
            string minString = string.Format(numberFormat, r.minValue);
            string maxString = string.Format(numberFormat, r.maxValue);
            return $"[{minString} - {maxString}]";
        }).ToArray();
        return statFormat(ranged);
    }

    /// <summary>
    /// Gets the description for this mod from the given inputs.
    /// </summary>
    /// <param name="inputs">The inputs to the mod</param>
    /// <param name="color">The highlighting color</param>
    /// <returns>The description of the mod</returns>
    public virtual string ModDescription(WeaponModInput[] inputs, Color color)
    {
        string numberFormat = Loca.Get(numberFormatKey);
        string htmlRepresentation = ColorUtility.ToHtmlStringRGB(color);
        string colouredNumberFormat = string.Format("<color=#{0}>{1}</color>", htmlRepresentation, numberFormat);
        string[] val = inputs.Select(i =>
        {
            string value = string.Format(colouredNumberFormat, i.value);
            return value;
        }).ToArray();

        return statFormat(val);
    }

    /// <summary>
    /// Gets the description for this mod from the given inputs.
    /// </summary>
    /// <param name="inputs">The inputs to the mod</param>
    /// <returns>The description of the mod</returns>
    public virtual string ModDescription(WeaponModInput[] inputs)
    {
        string numberFormat = Loca.Get(numberFormatKey);
        string[] val = inputs.Select(i =>
        {
            string value = string.Format(numberFormat, i.value);
            return value;
        }).ToArray();

        return statFormat(val);
    }

    private string statFormat(string[] formattedValues)
    {
        string loca = Loca.Get(descriptionKey);
        return string.Format(loca, formattedValues);
    }

    /// <summary>
    /// Define the parameter names. The order should match the order in CreateInstance
    /// </summary>
    public abstract string[] RequiredModParameters();

    public abstract IWeaponMod CreateInstance(WeaponModInput[] input);
    public abstract bool CanBeUsedMultipleTimes();
}
