using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using UnityEngine;
using TMPro;

public class GameManager : NetworkBehaviour
{
    /* This handles the spawning of items in the game and host/join buttons
     * The spawning is a remote procedural call (RPC), where the game is directed to spawn an item
     * Names for items used are defined by the host and then replicated to all clients where objects can be made
    */

    private string AddressInput = "";
    private string PortInput = "";

    public NetworkObject LocalPlayerObject;
    public GameObject NetworkManagerGameObject;
    private NetworkManager NManager;
    private NetworkObject NetObject;

    public GameObject AddressInputField;
    public GameObject PortInputField;

    [Header("Prefabs")]
    [SerializeField] private NetworkObject GrowPotPrefab;
    [SerializeField] private NetworkObject WorldDropItem;

    public void ClientButton()
    {
        if (NManager != null)
        {
            NManager.StartClient();
        }
    }

    public void HostButton()
    {
        if (NManager != null)
        {
            NManager.StartHost();
        }
    }

    void Start()
    {
        NManager = NetworkManagerGameObject.GetComponent<NetworkManager>();
        NetObject = GetComponent<NetworkObject>();
    }

    public void OnValueChanged()
    {
        AddressInput = AddressInputField.GetComponent<TMP_InputField>().text;
        PortInput = PortInputField.GetComponent<TMP_InputField>().text;

        NetworkManagerGameObject.GetComponent<UnityTransport>().SetConnectionData(AddressInput, ushort.TryParse(PortInput, out ushort Port) ? Port : NetworkManagerGameObject.GetComponent<UnityTransport>().ConnectionData.Port);
    }

    [Rpc(SendTo.Server)]
    public void SpawnItemRpc(string Item, Vector3 Position)
    {
        if (NetworkManager.Singleton.IsHost)
        {
            print("Creating " + Item + " At " +  Position);
            if (Item == "GrowPot")
            {
                if (GrowPotPrefab != null)
                {
                    NetworkObject instancePot = Instantiate(GrowPotPrefab);
                    instancePot.transform.position = Position;
                    instancePot.Spawn(false); //Spawn gameobject to all clients (Spawn(false) allows destruction by RPC)
                }
            }
        }
        else
        {
            print("Is Not Host");
        }
    }

    [Rpc(SendTo.Server)]
    public void DeleteNetworkObjectRpc(ulong NetObjectID)
    {
        //Destroy the networkobject from all clients, only a world item (InteractBlock) that a player picks up
        if (!NetworkManager.SpawnManager.SpawnedObjects.TryGetValue(NetObjectID, out NetworkObject NetObj) || NetObj.GetComponent<InteractBlock>() == null) return;
        print("Destroying NetObject: " + NetObjectID);
        try
        {
            Destroy(NetworkManager.SpawnManager.SpawnedObjects[NetObjectID].gameObject);
            Destroy(NetworkManager.SpawnManager.SpawnedObjects[NetObjectID]);
        } catch (System.Exception e)
        {
            print(e);
        }
        
    }

    [Rpc(SendTo.Everyone)]
    public void UpdateInteractBlockRpc(ulong NetObjectID, string Type, int Quantity)
    {
        //Updates interactblock on every client to be used for World Drops
        NetworkManager.SpawnManager.SpawnedObjects[NetObjectID].GetComponent<InteractBlock>().TheStoredItem.SetName(Type);
        NetworkManager.SpawnManager.SpawnedObjects[NetObjectID].GetComponent<InteractBlock>().TheStoredItem.SetQuantity(Quantity);
    }

    [Rpc(SendTo.Server)]
    public void SpawnWorldDropItemRpc(string Item, string Type, Vector3 Position)
    {
        if (NetworkManager.Singleton.IsHost)
        {
            print("Creating " + Item + " At " + Position);
            NetworkObject instanceBlock = null;
            if (Item == "WorldDropItem")
            {
                if (WorldDropItem != null)
                {
                    instanceBlock = Instantiate(WorldDropItem);
                    instanceBlock.transform.position = Position;
                    instanceBlock.Spawn(false); //Spawn gameobject to all clients (Spawn(false) allows destruction by RPC)
                    UpdateInteractBlockRpc(instanceBlock.NetworkObjectId, Type, 1);
                    return;
                }
            }
        }
        else
        {
            print("Is Not Host");
        }
    }

    public void InvokeSpawnItem(string Item, Vector3 Position)
    {
        SpawnItemRpc(Item, Position);
    }
    private void Update()
    {
        if (LocalPlayerObject == null)
        {
            if (NManager != null)
            {
                LocalPlayerObject = NManager.LocalClient.PlayerObject;
            }
        }
    }
}
