/*
 * Holds the owner's held models, one per inventory slot, and shows the selected one.
 * InventoryManagerSyveren calls SetInventoryObject when a slot fills, SetInHandObject when the
 * selection changes, and DropItem when a slot empties. Dropping asks the server to spawn a
 * networked world copy at the hand's position.
 */
using Unity.Netcode;
using UnityEngine;


public class PlayerInHand : NetworkBehaviour
{
    [SerializeField]
    private GameObject[] InventoryObjects;

    [SerializeField]
    private GameObject currentActiveObject;
    public Transform playerHandTransform;

    [SerializeField]
    private Item currentLookAtItem;


    public ItemsList prefabsList;




    public void SetInventoryObject(Item newObject , int index , ulong clientID)
    {
        if(!IsOwner)
            return;
        // The clone starts hidden and becomes visible only through SetInHandObject.
        InventoryObjects[index] = GameObject.Instantiate(newObject.itemPrefab, playerHandTransform);
        if (currentActiveObject == null)
            currentActiveObject = InventoryObjects[index];
        InventoryObjects[index].SetActive(false);
    }

    public void SetInHandObject(int index)
    {
        if(!IsOwner)
            return;

        if(currentActiveObject != null)
            currentActiveObject.SetActive(false);

        // Selecting an empty slot hides the previous model and leaves nothing visible.
        if(InventoryObjects[index] != null)
        {
            InventoryObjects[index].SetActive(true);
            currentActiveObject = InventoryObjects[index];
        }
    }
    public void DropItem(int index)
    {
        DropItemRPC(InventoryObjects[index].name , playerHandTransform.position , index);
        Destroy(InventoryObjects[index]);
        InventoryObjects[index] = null;
        currentActiveObject = null;
    }

    [Rpc(SendTo.Server)]
    public void DropItemRPC(string name , Vector3 position , int index)
    {
        if (InventoryObjects == null || index < 0 || index >= InventoryObjects.Length)
            return;

        foreach (GameObject item in prefabsList.prefabs)
        {
            // Instantiate appends "(Clone)" to a prefab's name, so the held object's name is
            // matched back to its source prefab by this prefix.
            if (name.StartsWith(item.name + "(Clone)"))
            {
                GameObject obj = GameObject.Instantiate(item, position, Quaternion.identity);

                obj.GetComponent<NetworkObject>().Spawn();
                Destroy(InventoryObjects[index]);
                InventoryObjects[index] = null;
            }

        }

    }
}
