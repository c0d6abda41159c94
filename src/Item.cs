using UnityEngine;

public class Item : MonoBehaviour
{
    /* Scripts and Prefabs for the gameItems
     * All the basic items are defined with variables and ItemTypes
     * Specialised ItemTypes are defined as their own script
    */

    public string itemName;
    public string itemDescription;
    public GameObject itemPrefab;
    public bool isStackable;
    public int maxStackableAmount;
    public int currentStackedAmount = 1;

    public enum ItemType
    {
        GrowingPot,
        GrowingMedium,
        Seed,
        WateringCan,
        LightStand,
        GrowLight,
        Clippers,
        Product
    }

    public ItemType itemType;

    void Start()
    {
        itemPrefab = gameObject;
    }
}

public class Item_GrowingPot : Item
{
    //Growing Pot
}

public class Item_GrowingMedium : Item
{
    //Growing Medium
}

public class Item_Seed : Item
{
    //Seed
}

public class Item_WateringCan : Item
{
    //Watering Can
}

public class Item_GrowLight : Item
{
    //Grow Light
}

public class Item_GrowLightStand : Item
{
    //Light Stand
}

public class Item_Clippers : Item
{
    //Clippers
}

public class Item_Product : Item
{
    //Product
}
