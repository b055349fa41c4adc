/*
 * World pickup that grants a configured reward when looted. It shows the reward icon while
 * enabled. Looting provides the reward, shows its amount as floating points with that icon, and
 * plays the shrink-and-return animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardWorldspaceLoot : AbstractCurrencyLoot
{
    [SerializeField]
    private RewardDefinition reward;
    [SerializeField]
    private Image iconImage;

    private void OnEnable()
    {
        iconImage.sprite = reward.RewardType.GetRewardIcon(reward.Arguments);
    }


    protected override void lootImpl()
    {
        // The local reward shadows the field, and the icon is looked up from the granted result
        // rather than from the definition's arguments.
        var reward = this.reward.RewardType.ProvideReward(this.reward.Arguments);
        var icon = this.reward.RewardType.GetRewardIcon(reward);


        PointsWorldSpaceFeedback.Instance.ShowPointsEmission(myTransform.position, 
            reward.Amount, 
            0,
            icon);

        lootAnimation();
    }
}
