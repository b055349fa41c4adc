/*
 * One offer of a merchant's stock: what is sold, its price in the merchant's currency, and whether
 * it has been bought. A class, so marking it purchased shows in every list that holds it.
 */
public class MerchantItem
{
    public IMerchantSellable sellable;
    public int price;
    public bool purchased;
}
