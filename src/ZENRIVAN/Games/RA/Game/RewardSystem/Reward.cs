/*
 * Wraps a reward definition. Redeem asks the definition's reward type to grant it and stores the
 * returned arguments.
 */
namespace ZENRIVAN.Games.RA.Game.RewardSystem
{
    public class Reward
    {
        private readonly RewardDefinition definition;

        public Reward(RewardDefinition definition)
        {
            this.definition = definition;
        }
        
        public RewardArguments OutcomeArguments { get; private set; }
        public RewardDefinition Definition => definition;

        public void Redeem()
        {
            // OutcomeArguments stays null until the first call. Each further call grants again and
            // overwrites it.
            OutcomeArguments = definition.RewardType.ProvideReward(definition.Arguments);
        }
    }
}
