using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = RandomNumberGeneration.Random;

/// <summary>
/// ScriptableObject that draws a shop's stock using the random generator passed in. A full draw
/// yields one weapon, one power, one item, then extraItems random picks, while a reduced draw
/// yields one random pick. Powers and items exclude what the player already owns and what the
/// current draw holds, and fall back to a weapon when none remain. Weapons and food packages can
/// repeat within one draw.
/// </summary>
[CreateAssetMenu(menuName = "RA/Shop/Items")]
public class ShopItemsDefinition : ScriptableObject
{
    [SerializeField] private Inventory itemInventory;

    [SerializeField] private AbstractScriptableObjectList itemList;

    [SerializeField] private Inventory powerInventory;

    [SerializeField] private AbstractScriptableObjectList powerList;
    [SerializeField] private AbstractScriptableObjectList[] weaponLists;
    [SerializeField] private bool drawReduced;
    /// <summary>
    /// Set on each DrawShopItems call, so the private draw methods work only after DrawShopItems
    /// has set it.
    /// </summary>
    private Random randomGen;


    public Inventory ItemInventory => itemInventory;

    public Inventory PowerInventory => powerInventory;

    public bool DrawReduced
    {
        get => drawReduced;
        set => drawReduced = value;
    }

    /// <summary>
    /// Holds the draw in progress so that drawPower and drawItem skip entries already picked.
    /// </summary>
    private List<object> tempItems = new List<object>();
    
    public object[] DrawShopItems(Random random, bool canBuyFood, int extraItems = 2)
    {
        
        randomGen = random;
        tempItems.Clear();
        if (!drawReduced)
        {
            // The three elements are evaluated before the new list is assigned, so they check
            // against the cleared list; the extra picks then check against these three.
            tempItems = new List<object>() { drawWeapon(), drawPower(), drawItem() };
            for (int i = 0; i < extraItems; i++)
            {
                tempItems.Add(drawRandom(canBuyFood));
            }
            return tempItems.ToArray();
        }
       
        tempItems = new List<object>() { drawRandom(canBuyFood) };
        return tempItems.ToArray();
    }
            
    private object drawRandom(bool canBuyFood)
    {
        // canBuyFood widens the range by one so that case 3, a food package, can be drawn.
        var resRandom = canBuyFood ? randomGen.Next(0, 4) : randomGen.Next(0, 3);

        return resRandom switch
        {
            0 => drawPower(),
            1 => drawItem(),
            2 => drawWeapon(),
            3 => drawFood(),
            _ => drawWeapon()
        };
    }


    private FoodMerchantProxy drawFood()
    {
        // Price depends on this amount; for example, amount 3 costs 30 through PriceToPurchase.
        return new FoodMerchantProxy(){amount = randomGen.Next(1,5)};
    }

    private ScriptableObject drawPower()
    {
        // A power is excluded if it is in the power inventory or already in tempItems.
        var powerObjects = powerList.Objects<IEquipable>().Except(powerInventory.EquipablesInInventory).Where(o => !tempItems.Contains(o as ScriptableObject)).ToArray();

        if (powerObjects.Length == 0)
        {
            // The slot meant for a power is filled with a weapon when no power is left.
            return drawWeapon();
        }

        return powerObjects[randomGen.Next(0, powerObjects.Length)] as ScriptableObject;
    }

    private ScriptableObject drawItem()
    {
        var itemObjects = itemList.Objects<IEquipable>().Except(itemInventory.EquipablesInInventory).Where(o => !tempItems.Contains(o as ScriptableObject)).ToArray();

        if (itemObjects.Length == 0)
        {
            return drawWeapon();
        }

        return itemObjects[randomGen.Next(0, itemObjects.Length)] as ScriptableObject;
    }

    private ScriptableObject drawWeapon()
    {
        // All weapon lists are gathered on every call without exclusions, so the same weapon can
        // appear more than once.
        var possibleWeapons = new List<WeaponTypeSpecification>();
        foreach (var weaponList in weaponLists)
        {
            possibleWeapons.AddRange(weaponList.Objects<WeaponTypeSpecification>());
        }

        return possibleWeapons[randomGen.Next(0, possibleWeapons.Count)];
    }

    public class FoodMerchantProxy : IMerchantSellable
    {
        public int amount;
        private const int BaseFoodCost = 10;
        public static string Name => Loca.Get("interface/food_package");

        public static string TypeName => Loca.Get("interface/type_food");
        public int PriceToPurchase => BaseFoodCost * amount;
        /// <summary>
        /// The threat price is fixed at 1 for every package, whatever its amount.
        /// </summary>
        public int ThreatPriceToPurchase => 1;
        public int FoodPriceToPurchase => amount;
    }
}
