using UnityEngine;

public class InventoryItem
{
    /* Holds an itemname and quantity
     * Has functions to get/set the names and quantities, as well as a check if the item can be consumed, and a method of consuming it
     */

    private string ItemName;
    private int Quantity;

    public string GetName()
    {
        return ItemName;
    }
    public void SetName(string n)
    {
        ItemName = n;
    }
    public int GetQuantity()
    {
        return Quantity;
    }
    public void SetQuantity(int Q)
    {
        Quantity = Q;
    }

    public bool CheckIfCanConsume(int ConsumeAmount)
    {
        if (Quantity >= ConsumeAmount)
        {
            return true;
        } else
        {
            return false;
        }
    }

    public bool Consume(int ConsumeAmount)
    {
        if (Quantity >= ConsumeAmount)
        {
            Quantity -= ConsumeAmount;
            if (Quantity <= 0)
            {
                ItemName = "";
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    public InventoryItem() { }

    public InventoryItem(string N, int Q)
    {
        ItemName = N;
        Quantity = Q;
    }

    ~InventoryItem()
    {
        
    }
}
