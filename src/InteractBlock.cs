using Unity.Netcode;
using UnityEngine;
using TMPro;

public class InteractBlock : NetworkBehaviour
{
    /* Purpose is to hold an itemname and quantity, and allow a player to pick it up (add to inventory)
     * Name can be set prior to spawning, or if random spawned, will choose a random name
     * Quantity can be changed later
     * Attaches an inventory item to the blockObject on launch, so that a World Drop can maintain a reference to the itemname and quantity
     */

    [SerializeField] private float DistanceToInteract = 3f;

    private NetworkObject LocalPlayerObject;
    [SerializeField] private GameObject GameManager;
    private GameObject MainCanvas;
    [SerializeField] private GameObject InteractText;
    [SerializeField] private bool DontDeleteOnPickup;
    public InventoryItem TheStoredItem = new InventoryItem();

    [SerializeField] private string StoredItemName = "";
    [SerializeField] private int StoredItemQuantity;

    void Start()
    {
        if (TheStoredItem.GetName() == "" || TheStoredItem.GetName() == null)
        {
            TheStoredItem.SetName(StoredItemName);
        }
        
        if (StoredItemQuantity != 0)
        {
            TheStoredItem.SetQuantity(StoredItemQuantity);
        }
        
    }

    private void Update()
    {
        if (GameManager == null)
        {
            GameManager = GameObject.Find("GameManager");
        }
        if (MainCanvas == null)
        {
            MainCanvas = GameObject.Find("MainCanvas");
        }
        if (LocalPlayerObject == null)
        {
            LocalPlayerObject = GameManager.GetComponent<GameManager>().LocalPlayerObject;
        }
        else if ((LocalPlayerObject.transform.position - transform.position).magnitude <= DistanceToInteract)
        {
            InteractText.GetComponent<TMP_Text>().text = TheStoredItem.GetName() + "[" + TheStoredItem.GetQuantity().ToString() + "X]";
            InteractText.transform.LookAt(LocalPlayerObject.GetComponent<PlayerScript>().Camera.transform.position);
            InteractText.transform.Rotate(Vector3.up, 180f);
            InteractText.SetActive(true);
            if (Input.GetKeyDown(KeyCode.F))
            {
                if (MainCanvas != null)
                {
                    MainCanvas.GetComponent<InventoryManager>().PickUpItem(TheStoredItem);

                    if (DontDeleteOnPickup == false)
                    {
                        GameManager.GetComponent<GameManager>().DeleteNetworkObjectRpc(NetworkObjectId);
                    }
                }
            }
        }
        else
        {
            InteractText.SetActive(false);
        }
    }
}
