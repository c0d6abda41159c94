using Unity.Netcode;
using UnityEngine;
using TMPro;

public class InventoryManager : NetworkBehaviour
{
    //Every game item is held in this list, and if you add a new item to this list, the items prefab needs to be added to the GameManager class
    private string[] GameItemsList =
        {   "Tray",
            "Space Weed",
            "GrowingMedium",
            "Seed",
            "WateringCan",
            "Fuel Tank",
            "Antimatter Tank",
            "Clippers",
            "Hoverboard",
            "LightStand",
            "Light",
            "Fries",
            "Cheeseburger",
            "Packet of spaceweed",
            "Milkshake",
            "Rocket fuel",
            "Giga Shake"};

    private NetworkObject LocalPlayerObject;
    [SerializeField] private GameObject GameManager;
    public GameObject SlotMarker;   //The selection grey square
    public GameObject[] Slots;      //The ui slots that have the text for each item
    public InventoryItem[] SlotItems;   //The items in each slot
    private int Selection;  //The currently selected item slot (Not the same as the game items list, this is 0 to 8, although functions return the game item name and number)


    public string GetItemNameFromNum(int num)
    {
        string ItemName = "";
        if ((num >= 0) && (num < GameItemsList.Length))
        {
            ItemName = GameItemsList[num];
        }
        return ItemName;
    }

    public int GetNumFromItemName(string ItemName)
    {
        int num = -1;
        for (int i = 0; i < GameItemsList.Length; i++)
        {
            if (GameItemsList[i] == ItemName)
            {
                num = i;
            }
        }
        return num;
    }

    //Basic functions for random spawns for testing
    private string GetRandomItemName()
    {
        int num = Random.Range(1, 11);
        return GetItemNameFromNum(num);
    }

    void Start()
    {
        //Making the slotItems array same length as slots
        SlotItems = new InventoryItem[Slots.Length];

        //Fill all slots with random items for testing
        for (int i = 0; i < SlotItems.Length; i++)
        {
            SlotItems[i] = new InventoryItem(GetRandomItemName(), Random.Range(1,10));
            Slots[i].GetComponentInChildren<TMP_Text>().text = SlotItems[i].GetName() + "\n[" + SlotItems[i].GetQuantity().ToString() + "X]";
        } //End of testing randomisation

        //Fill slots with appropriate items (Replaces any previously random slots)
        SlotItems[0] = new InventoryItem("GrowingMedium", 1);
        SlotItems[1] = new InventoryItem("WateringCan", 1);
        SlotItems[2] = new InventoryItem("Seed", 1);
        SlotItems[3] = new InventoryItem("Light", 1);
        SlotItems[4] = new InventoryItem("LightStand", 1);
        SlotItems[5] = new InventoryItem("Clippers", 1);
    }

    public InventoryItem GetSelectionItem()
    {
        return SlotItems[Selection];
    }

    private void DropItem()
    {
        if (LocalPlayerObject != null && SlotItems[Selection].CheckIfCanConsume(1))
        {
            GameManager.GetComponent<GameManager>().SpawnWorldDropItemRpc("WorldDropItem",SlotItems[Selection].GetName(),LocalPlayerObject.transform.position);
            SlotItems[Selection].Consume(1);
        }
    }

    private void UseInHand()
    {
        if (LocalPlayerObject != null)
        {
            string ItemUsed = SlotItems[Selection].GetName();
            if (ItemUsed != null)
            {
                if (SlotItems[Selection].CheckIfCanConsume(1))
                {
                    SlotItems[Selection].Consume(1);
                    print("Used Consumable " + ItemUsed);
                } else
                {
                    print("Cannot Use Consumable, None Left!");
                }
            }
        }
    }

    public void PickUpItem(InventoryItem I)
    {
        bool Success = false;
        for (int i = 0;i < SlotItems.Length; i++)
        {
            if ((SlotItems[i].GetName() == I.GetName())) //Check if Name is the same as the Items Name
            {
                if (Success == false)
                {
                    SlotItems[i].SetQuantity(SlotItems[i].GetQuantity() + I.GetQuantity()); //Add Items Quantity to existing Quantity if Name is the same
                    Success = true;
                }
            } else
            {
                if ((SlotItems[i].GetName() == "") && (Success == false))
                {
                    SlotItems[i].SetName(I.GetName()); //Set the Slot Name if the Slot Name is Empty
                    SlotItems[i].SetQuantity(I.GetQuantity()); //Set the Slot Quantity if the Slot Name is Empty
                    Success = true;
                }
            }
        }
        print("Was Able To Pickup: " + Success.ToString() + " ( " + I.GetName() + " | " + I.GetQuantity().ToString() +")");
    }

    private void Update()
    {
        //Using Scrollwheel to change selection
        if (Input.GetAxis("Mouse ScrollWheel") > 0f)
        {
            Selection -= 1;
            if (Selection < 0)
            {
                Selection = 8;
            }
        }
        else if (Input.GetAxis("Mouse ScrollWheel") < 0f)
        {
            Selection += 1;
            if (Selection > 8)
            {
                Selection = 0;
            }
        }

        //Update the text boxes to display the currently held items
        //When an item quantity is 0, all Item slots are reset to empty
        for (int i = 0; i < SlotItems.Length; i++)
        {
            if (SlotItems[i].GetName() != "")
            {
                Slots[i].GetComponentInChildren<TMP_Text>().text = SlotItems[i].GetName() + "\n[" + SlotItems[i].GetQuantity().ToString() + "X]";
            }
            else
            {
                Slots[i].GetComponentInChildren<TMP_Text>().text = "";
            }
        }
        //Getting the local player object
        if (LocalPlayerObject == null)
        {
            LocalPlayerObject = GameManager.GetComponent<GameManager>().LocalPlayerObject;
        }

        //Keyboard inputs
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            Selection = 0;
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            Selection = 1;
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            Selection = 2;
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            Selection = 3;
        }
        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            Selection = 4;
        }
        if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            Selection = 5;
        }
        if (Input.GetKeyDown(KeyCode.Alpha7))
        {
            Selection = 6;
        }
        if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            Selection = 7;
        }
        if (Input.GetKeyDown(KeyCode.Alpha9))
        {
            Selection = 8;
        }

        //Use item | Drop item
        if (Input.GetKeyDown(KeyCode.G))
        {
            UseInHand();
        }
        if (Input.GetKeyDown(KeyCode.X))
        {
            DropItem();
        }

        //Move the selection marker to the selected slot
        SlotMarker.transform.position = Slots[Selection].transform.position;
    }
}
