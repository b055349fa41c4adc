/*
 * Adds tokens to the UsableCategory whose Id matches the configured one, searching all loaded
 * objects on each reward. When nothing matches, no tokens are added and empty arguments are
 * returned.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Reward Types/Normal Token Reward")]
public class TokenRewardType : AbstractRewardType {
    [SerializeField] private string usableCategoryId;

    public override RewardArguments ProvideReward(RewardArguments arguments) {
        var usableCategory = findUsableCategory();
        if (usableCategory == null) {
            return new RewardArguments();
        }
        usableCategory.AddTokens((int) arguments.Amount);
        return arguments;
    }

    private UsableCategory findUsableCategory() {
        return FindObjectsOfType<UsableCategory>().FirstOrDefault(u => u.Id == usableCategoryId);
    }
}
