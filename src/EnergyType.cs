/*
 * Energy pool asset used as a usage token. It tracks available tokens up to MaxAmount and notifies
 * listeners with the old value on every change. A successful spend also raises TokensWereUsed.
 * ClearEnergy resets the pool to full or empty depending on startFull.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(menuName = "Energy/Type")]
public class EnergyType : ScriptableObject, IUsageToken
{
	public int StartAmount { get; set; }

	[SerializeField]
	private int _maxAmount;
	public int MaxAmount
	{
		get { return _maxAmount; }
		set { _maxAmount = value; }
	}

	[SerializeField]
	private Color energyColor;
	public Color EnergyColor 
	{
		get
		{
			return energyColor;
		}
	}

	[SerializeField]
	private string energyName;
	public string EnergyName
	{
		get
		{
			return energyName;
		}
	}

	/// <summary>
	/// Runtime-only count; it is not serialized with the asset.
	/// </summary>
	private int _availableTokens;

	public int AvailableTokens
	{
		get { return _availableTokens; }
		set
		{
			var oldValue = _availableTokens;
			_availableTokens = value;
			// Listeners receive the previous count; the new count is read from the token itself.
			if (AvailableTokensChanged != null)
				AvailableTokensChanged(this, oldValue);
		}
	}

	public event Action<IUsageToken, int> AvailableTokensChanged;
	public event Action TokensWereUsed;

	public void AddTokens(int num)
	{
		// Clamped at MaxAmount; for example, 8 + 5 with a maximum of 10 gives 10.
		AvailableTokens = Math.Min(AvailableTokens + num, MaxAmount);
	}

	public bool UseTokens(int num)
	{
		// Fails without changing anything or raising events when too few tokens remain.
		if (AvailableTokens < num)
			return false;

		AvailableTokens -= num;

		if (TokensWereUsed != null)
			TokensWereUsed();

		return true;
	}

	[SerializeField]
	private bool startFull;

	public void ClearEnergy()
	{
		if(startFull)
		{
			AvailableTokens = MaxAmount;
		}
		else
		 	AvailableTokens = 0;
	}
}
