/*
 * Shows the parts cost of the linked cost provider. The value is refreshed immediately on enable
 * and then every half second for as long as the coroutine runs.
 */
using System;
using System.Collections;
using Rewired;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class TokenCostText : MonoBehaviour
{
	[ValidateInput("IsValidCostProvider", "Cost provider does not provide ICost interface!", InfoMessageType.Error)]
	[SerializeField]
	private UnityEngine.Object costProviderObject = null;

	[SerializeField] Text partText = null;

	/// <summary>
	/// The cast gives null when the assigned object doesn't implement ICost.
	/// </summary>
	private ICost costProvider { get { return this.costProviderObject as ICost; } }

	private void OnEnable()
    {
	    StartCoroutine(updateRoutine());
	}

	private void updateValues()
	{
		partText.text = costProvider.Cost.Parts.ToString();
	}

	private IEnumerator updateRoutine()
	{
	    updateValues();
	    while (true)
	    {
	        yield return new WaitForSeconds(.5f);
	        updateValues();
	    }
	}
}
