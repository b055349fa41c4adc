/*
 * Finds a crate type by id across several resolvers, asking the first one that claims the id.
 * Returns null when no resolver claims it, so callers must handle a missing type.
 */
using System.Linq;

namespace ZENRIVAN.Games.CrateSystem
{
    public class LootCrateTypeLookup
    {
        private readonly ILootCrateTypeResolver[] resolvers;

        public LootCrateTypeLookup(ILootCrateTypeResolver[] resolvers)
        {
            this.resolvers = resolvers;
        }

        public ILootCrateType CrateTypeForID(string id)
        {
            var responsibleResolver = resolvers.FirstOrDefault(r => r.ResponsibleFor(id));
            return responsibleResolver != null ? responsibleResolver.CrateTypeForId(id) : null;
        }
    }
}
