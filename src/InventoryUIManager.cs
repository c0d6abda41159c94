/*
 * Keeps one shared instance that highlights the selected inventory slot and updates slot labels by
 * index.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class InventoryUIManager : MonoBehaviour
{
    [SerializeField] private ItemSlotUI[] inventorySlots;
    [SerializeField] private int selection;
    public static InventoryUIManager instance;

    private void Start()
    {
        // A later copy removes only this component and keeps the first instance.
        if (instance) 
        {
            Destroy(this);
            return;
        }
        instance = this;

        inventorySlots[selection].SetSelected();
    }

    public void UpdateSelection(int newSelection) 
    {
        // Clear the old highlight before overwriting selection, or the old slot stays green.
        inventorySlots[selection].SetSelected(false);
        selection = newSelection;
        inventorySlots[selection].SetSelected();
    }

    public void UpdateItemSlot(string itemName, int index) 
    {
        inventorySlots[index].SetInfo(itemName);
    }
}
