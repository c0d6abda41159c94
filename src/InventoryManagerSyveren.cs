/*
 * Keeps the owning player's inventory slots and selected slot, driven each frame by the mouse
 * wheel and the keys 1–9, G and E. Selecting a slot tells PlayerInHand which held model to show
 * and tells InventoryUIManager which slot to highlight. Dropping or picking up changes the slot
 * array, then refreshes that slot's UI text and held model. Pick-up reads the Item_InGame that
 * PlayerUIRayCheck currently points at. It first tops up a matching stack and only then fills the
 * first empty slot. Only the owner runs Start and input handling, so non-owner copies keep their
 * serialized state.
 */
using Netcode.Transports.Facepunch;
using Steamworks;
using TMPro;
using Unity.Netcode;
using UnityEngine;


public class InventoryManagerSyveren : NetworkBehaviour
{

    /// <summary>
    /// Slot array, whose index matches the UI slot and the PlayerInHand slot. Scroll and number
    /// keys address indices 0 to 8, so it needs at least nine entries.
    /// </summary>
    [SerializeField]
    private Item[] inventory;
    /// <summary>
    /// Mirrors inventory[selection] after each SetCurentItem call, and is null when the selected
    /// slot is empty.
    /// </summary>
    public Item currentItem;
    [SerializeField]
    int selection;

    private PlayerUIRayCheck rayCheck;

    /// <summary>
    /// Templates that CreateNewItem matches picked-up items against by reference; an item not in
    /// this list is never copied into a slot.
    /// </summary>
    [SerializeField]
    private System.Collections.Generic.List<Item> ItemsSpawnList;


    PlayerInHand inHand;

    private void Start()
    {
        if(!IsOwner)
            return;
        rayCheck = gameObject.GetComponent<PlayerUIRayCheck>();
        inHand = gameObject.GetComponent<PlayerInHand>();
        // Builds UI text and held models for any slots already filled in the inspector; stackable
        // items show as "name X count".
        for(int i = 0; i < inventory.Length; i++)
        {
            if(inventory[i] != null)
            {
                if (inventory[i].isStackable)
                {
                    InventoryUIManager.instance.UpdateItemSlot(($"{inventory[i].itemName} X {inventory[i].currentStackedAmount}"),i);
                    gameObject.GetComponent<PlayerInHand>().SetInventoryObject(inventory[i], i, NetworkManager.Singleton.LocalClientId);
                }
                else
                {
                    InventoryUIManager.instance.UpdateItemSlot(inventory[i].itemName,i);
                    gameObject.GetComponent<PlayerInHand>().SetInventoryObject(inventory[i], i, NetworkManager.Singleton.LocalClientId);
                }
            }
        }
        // Runs after the loop so the selected slot's model already exists when it is shown.
        SetCurentItem();

    }

    void Update()
    {
        if (!IsOwner)
            return;
        GetInputs();
    }

    void GetInputs()
    {
        // Scrolling wraps around: up from slot 8 goes to 0, and down from 0 goes to 8.
        if((Input.mouseScrollDelta.y) > 0.1f )
        {
            if (selection==8)
                selection = 0;
                else
                selection+=1;

            SetCurentItem();
        }
        if((Input.mouseScrollDelta.y) < -0.1f )
        {
            if (selection==0)
                selection = 8;
                else
                selection-=1;

            SetCurentItem();
        }
        // Number keys 1 to 9 map to slots 0 to 8.
        if(Input.GetKeyDown(KeyCode.Alpha1))
        {
            selection = 0;
            SetCurentItem();
        }    
        if(Input.GetKeyDown(KeyCode.Alpha2))
        {
            selection = 1;
            SetCurentItem();
        } 
        if(Input.GetKeyDown(KeyCode.Alpha3))
        {
            selection = 2;
            SetCurentItem();
        } 
        if(Input.GetKeyDown(KeyCode.Alpha4))
        {
            selection = 3;
            SetCurentItem();
        } 
        if(Input.GetKeyDown(KeyCode.Alpha5))
        {
            selection = 4;
            SetCurentItem();
        } 
        if(Input.GetKeyDown(KeyCode.Alpha6))
        {
            selection = 5;
            SetCurentItem();
        } 
        if(Input.GetKeyDown(KeyCode.Alpha7))
        {
            selection = 6;
            SetCurentItem();
        } 
        if(Input.GetKeyDown(KeyCode.Alpha8))
        {
            selection = 7;
            SetCurentItem();
        } 
        if(Input.GetKeyDown(KeyCode.Alpha9))
        {
            selection = 8;
            SetCurentItem();
        } 

        if (Input.GetKeyDown(KeyCode.G))
        {
            DropCurrentItem();
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            PickUpItem();
        }

    }

    /// <summary>
    /// Shows the selected slot's held model, moves the UI highlight, and caches the slot's item in
    /// currentItem.
    /// </summary>
    public void SetCurentItem()
    {
        if(!IsOwner)
            return;

        gameObject.GetComponent<PlayerInHand>().SetInHandObject(selection);
        InventoryUIManager.instance.UpdateSelection(selection);
        currentItem = inventory[selection];
    }

    public void DropCurrentItem()
    {
        if (inventory[selection] == null)
            return;

        // A stack of more than one loses a single unit and keeps its held model. The last unit, or
        // any non-stackable item, empties the slot and makes PlayerInHand drop it into the world.
        if(inventory[selection].isStackable)
        {
            if(inventory[selection].currentStackedAmount>1)
            {
                inventory[selection].currentStackedAmount--;
            }
            else
            {
                inventory[selection] = null;

                gameObject.GetComponent<PlayerInHand>().DropItem(selection);
            }
        }
        else
        {
            inventory[selection] = null;

            gameObject.GetComponent<PlayerInHand>().DropItem(selection);
        }
        // Example: dropping once from a stack of 3 shows "name X 2"; an emptied slot shows an
        // empty string.
        InventoryUIManager.instance.UpdateItemSlot(inventory[selection] == null ? "" : $"{inventory[selection].itemName} X {inventory[selection].currentStackedAmount}", selection);
    }


    public void PickUpItem()
    {
        // tempItem is set only while the ray check is pointing at a ground item with its info
        // panel shown.
        if (rayCheck.tempItem != null)
        {
            CheckInventoryForPickUp(rayCheck.tempItem);
        }
    }

    void CheckInventoryForPickUp(Item_InGame potentialItem)
    {
        Item item = potentialItem.item;

        for (int i = 0; i < inventory.Length; i++)
        {
            // Example: a slot holds 5 of a stackable type with max 10, and a ground stack of 3 is
            // picked up; the slot becomes 8 and the ground object is destroyed. A stack already at
            // its max is skipped, so pick-up falls through to an empty slot.
            if (inventory[i] != null && inventory[i].itemType == item.itemType && inventory[i].isStackable && inventory[i].currentStackedAmount != inventory[i].maxStackableAmount)
            {
                // Already have the item
                inventory[i].currentStackedAmount += potentialItem.item.currentStackedAmount;
                Destroy(potentialItem.gameObject);
                RefreshUISlot(i);
                return;
            }
        }
        // You don't have the item
        for (int i = 0; i < inventory.Length; i++)
        {
            // Reached only when no existing stack took the item; the first empty slot receives a
            // fresh copy.
            if (inventory[i] == null)
            {
                CreateNewItem(potentialItem.item, i);
                Destroy(potentialItem.gameObject);
                RefreshUISlot(i);
                return;
            }
        }
    }

    /// <summary>
    /// Instantiates the matching template as a child of the player's hand, at the hand's position
    /// and rotation; if nothing matches, the slot stays null.
    /// </summary>
    void CreateNewItem(Item newItem , int index)
    {
        foreach (Item item in ItemsSpawnList)
        {
            if (item == newItem)
            {
                inventory[index] = Instantiate(item , inHand.playerHandTransform);
                inventory[index].gameObject.transform.position = inHand.playerHandTransform.position;
                inventory[index].gameObject.transform.rotation = inHand.playerHandTransform.rotation;
                return;
            }
        } 
    }

    /// <summary>
    /// Rebuilds one slot's UI text and asks PlayerInHand to instantiate its held model; for an
    /// empty slot the text is cleared.
    /// </summary>
    public void RefreshUISlot(int index)
    {
        if (inventory[index]!= null)
        {
            if (inventory[index].isStackable)
            {
                InventoryUIManager.instance.UpdateItemSlot(($"{inventory[index].itemName} X {inventory[index].currentStackedAmount}"), index);
                gameObject.GetComponent<PlayerInHand>().SetInventoryObject(inventory[index], index, NetworkManager.Singleton.LocalClientId);
            }
            else
            {
                InventoryUIManager.instance.UpdateItemSlot(inventory[index].itemName, index);
                gameObject.GetComponent<PlayerInHand>().SetInventoryObject(inventory[index], index, NetworkManager.Singleton.LocalClientId);
            }
        }
        else
        {
            InventoryUIManager.instance.UpdateItemSlot("", index);
            gameObject.GetComponent<PlayerInHand>().SetInventoryObject(inventory[index], index, NetworkManager.Singleton.LocalClientId);
        }
    }
}
