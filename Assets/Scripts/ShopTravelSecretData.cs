/// <summary>
/// Shop entry from the travel or secret list, adding price type, price and a purchased flag to the
/// shared shop fields; the constructor sets every field except level.
/// </summary>
public class ShopTravelSecretData : ShopData
{
    public PriceType priceType;
    public int price;
    public bool purchased;

    public ShopTravelSecretData (int id,
                                 ShopItemType type,
                                 PriceType pricetype,
                                 int price,
                                 bool purchased,
                                 int value,
                                 ItemInventory item
    )
    {
        this.id = id;
        this.type = type;
        this.priceType = pricetype;
        this.price = price;
        this.purchased = purchased;
        this.value = value;
        this.item = item;
    }
}
