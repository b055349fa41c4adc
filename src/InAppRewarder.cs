/*
 * Turns completed in-app purchases into reward bundles and redeems them, adding the skin reward to
 * the first purchase. The Give methods pick a bundle definition and pass it to giveReward.
 * giveReward merges the bonus when CryptedSaveFile holds no first-purchase marker, writes the
 * marker, redeems the bundle and raises PurchasedInApp. PurchaseFailed forwards the failure reason
 * as text.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Sirenix.OdinInspector;
using ZENRIVAN.SaveX;

public class InAppRewarder : MonoBehaviour
{
    [SerializeField]
    private RewardBundleDefinition[] crowbarRewards;

    [SerializeField]
    private RewardBundleDefinition[] partRewards;

    [SerializeField]
    private RewardBundleDefinition scavengerReward;

    [SerializeField]
    private RewardBundleDefinition skinReward;

    [Button]
    void ResetFirstPurchase()
    {
        SaveFactory.CryptedSaveFile.SetString("FirstPurchase", "");
    }

    public event System.Action PurchasedInApp;
    public event System.Action<string> PurchaseInAppFailed;

	public void GivePartTier(int tier) {
        // Tiers are 1-based: tier 1 maps to index 0, so tier 0 or a tier above the array length
        // throws.
        giveReward(partRewards[tier - 1]);
	}

    public void GiveCrowbarTier(int tier)
    {
        giveReward(crowbarRewards[tier - 1]);
    }

    public void GiveScavengerPack()
    {
        giveReward(scavengerReward);
    }

    public void GiveSkinBag()
    {
        giveReward(skinReward);
    }

    private void redeemReward(RewardBundle bundle)
    {
        GameObjectSingleton<RewardRedeemerController>.Instance.RedeemBundle(bundle);
    }

    private void giveReward(RewardBundleDefinition bundleDef)
    {
        var bundle = RewardBundle.CreateFromDefintion(bundleDef);

        if(CheckIfFirstPurchase())
        {
            bundle.MergeWithBundleDefinition(skinReward);
            // Writing the marker right after merging limits the bonus to one purchase.
            SaveFactory.CryptedSaveFile.SetString("FirstPurchase", "Done");
        }

        redeemReward(bundle);
        PurchasedInApp?.Invoke();
    }

    public static bool CheckIfFirstPurchase()
    {
        // Any stored value other than Done, including the default returned when the key is
        // missing, counts as no purchase yet.
        return SaveFactory.CryptedSaveFile.GetString("FirstPurchase", "") != "Done";
    }

    public void PurchaseFailed(Product p, PurchaseFailureReason reason)
    {
        PurchaseInAppFailed?.Invoke(reason.ToString());
    }
}
