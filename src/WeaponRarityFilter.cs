/*
 * Object list filter that keeps weapon types of one rarity unless they appear in the exclude list,
 * and rejects any other element type.
 */
using System.Linq;
using UnityEngine;

public class WeaponRarityFilter : AbstractObjectListFilter
{
    [SerializeField]
    private Rarity rarityToSearch;

    [SerializeField]
    private WeaponTypeSpecification[] exclude;

    public Rarity RarityToSearch => rarityToSearch;

    protected override bool Filter<T>(T elem)
    {
        WeaponTypeSpecification typeSpec = elem as WeaponTypeSpecification;

        if (typeSpec == null)
        {
            return false;
        }

        return typeSpec.Rarity == rarityToSearch && !exclude.Contains(typeSpec);
    }
}
