/*
 * Turns the assigned bundle definition into a reward bundle and passes it to the shared reward
 * redeemer.
 */
using UnityEngine;

public class GiveBundle : MonoBehaviour
{
	[SerializeField] private RewardBundleDefinition bundle = null;

	public void GiveRewardBundle()
	{
		var resolvedBundle = RewardBundle.CreateFromDefintion(bundle);
		GameObjectSingleton<RewardRedeemerController>.Instance.RedeemBundle(resolvedBundle, null);
	}
}
