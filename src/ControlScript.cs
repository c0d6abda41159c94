/*
 * Turns an E key press by the player assigned to this pot into a networked action on the pot,
 * chosen by the type of item that player holds. Update reads input on the local machine and calls
 * a server RPC. The server relays it to a matching RPC that runs the BasicPotNetworked method on
 * every client and the host, so each copy of the pot applies the same change. SetPlayer opens this
 * link and Reset closes it.
 */
using Unity.Netcode;
using UnityEngine;

public class ControlScript : NetworkBehaviour
{
    private BasicPotNetworked basicPot;

    public bool canInteract;

    public InventoryManagerSyveren player;
    // Start is called before the first frame update
    void Start()
    {
        // The pot component must sit on the same GameObject, because the client RPCs call it
        // without checking for null.
        basicPot = this.GetComponent<BasicPotNetworked>();
    }

    public void SetPlayer(InventoryManagerSyveren _player)
    {
        player = _player;
        canInteract = true;
    }
    public void Reset()
    {
        // With player cleared, Update returns at its first check, so no key press sends an RPC for
        // this pot until SetPlayer runs again.
        player = null;
        canInteract = false;
    }

    // Update is called once per frame
    void Update()
    {
        
        if(player == null || player.currentItem == null)
        {
            return;
        }

        Item currentItem = player.currentItem;
        // The item has one itemType, so at most one of these branches matches and a single press
        // sends at most one RPC.
        if (currentItem.itemType == Item.ItemType.GrowingMedium && Input.GetKeyDown(KeyCode.E)) 
        {
            AddGrowMediumServerRpc();
        }

        if (currentItem.itemType == Item.ItemType.WateringCan && Input.GetKeyDown(KeyCode.E))
        {
            WaterPlantServerRpc();
        }

        if (currentItem.itemType == Item.ItemType.Seed && Input.GetKeyDown(KeyCode.E))
        {
            AddSeedServerRpc();
        }

        if (currentItem.itemType == Item.ItemType.GrowLight && Input.GetKeyDown(KeyCode.E))
        {
            AddGrowLightServerRpc();
        }

        if (currentItem.itemType == Item.ItemType.LightStand && Input.GetKeyDown(KeyCode.E))
        {
            AddLightStandServerRpc();
        }

        if (currentItem.itemType == Item.ItemType.Clippers && Input.GetKeyDown(KeyCode.E))
        {
            HarvistPlantServerRpc();
        }


    }

    [Rpc(SendTo.Server)]
    void WaterPlantServerRpc()
    {
        // Each server RPC only relays the request; the ClientsAndHost target includes the host, so
        // the change also runs there.
        WaterPlantClientRpc();
    }

    [Rpc(SendTo.ClientsAndHost)]
    void WaterPlantClientRpc()
    {
        basicPot.WaterPlant();
    }

    [Rpc(SendTo.Server)]
    void AddSeedServerRpc()
    {
        AddSeedClientRpc();
    }

    [Rpc(SendTo.ClientsAndHost)]
    void AddSeedClientRpc()
    {
        basicPot.AddSeed();
    }

    [Rpc(SendTo.Server)]
    void AddGrowMediumServerRpc()
    {
        AddGrowMediumClientRpc();
    }

    [Rpc(SendTo.ClientsAndHost)]
    void AddGrowMediumClientRpc()
    {
        basicPot.AddGrowMedium();
    }

    [Rpc(SendTo.Server)]
    void AddGrowLightServerRpc()
    {
        AddGrowLightClientRpc();
    }

    [Rpc(SendTo.ClientsAndHost)]
    void AddGrowLightClientRpc()
    {
        basicPot.AddGrowLight();
    }

    [Rpc(SendTo.Server)]
    void AddLightStandServerRpc()
    {
        AddLightStandClientRpc();
    }

    [Rpc(SendTo.ClientsAndHost)]
    void AddLightStandClientRpc()
    {
        basicPot.AddLightStand();
    }

    [Rpc(SendTo.Server)]
    void HarvistPlantServerRpc()
    {
        HarvistPlantClientRpc();
    }

    [Rpc(SendTo.ClientsAndHost)]
    void HarvistPlantClientRpc()
    {
        basicPot.HarvistPlant();
    }
}
