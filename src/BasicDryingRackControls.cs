/*
 * Turns an E key press into a rack change on every peer. The press goes to the server, which
 * relays it to all clients and the host, so each local BasicDryingRack adds or takes the same
 * amount.
 */
using Unity.Netcode;
using UnityEngine;

public class BasicDryingRackControls : NetworkBehaviour
{
    BasicDryingRack basicDryingRack;

    public bool canInteract;
    public int ammountInHand;
    // Start is called before the first frame update
    void Start()
    {
        basicDryingRack = GetComponent<BasicDryingRack>();
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.E) && !basicDryingRack.hasProduct)
        {
            AddProductServerRpc(ammountInHand);
            // The hand is emptied right away, before the server relays the add.
            ammountInHand = 0;
        }
        else if (Input.GetKeyDown(KeyCode.E) && basicDryingRack.hasProduct)
        {
            TakeProductServerRpc();
            // TakeProduct leaves ammountOnRack unchanged, so the local value read here still holds
            // the amount being taken.
            ammountInHand = basicDryingRack.ammountOnRack;
        }
    }

    [Rpc(SendTo.Server)]
    void AddProductServerRpc(int ammount)
    {
        AddProductClientRpc(ammount);
    }

    [Rpc(SendTo.ClientsAndHost)]
    void AddProductClientRpc(int ammount) 
    {
        Debug.Log("Adding product");
        basicDryingRack.AddProduct(ammount);
    }

    [Rpc(SendTo.Server)]
    void TakeProductServerRpc()
    {
        TakeProductClientRpc();
    }

    [Rpc(SendTo.ClientsAndHost)]
    void TakeProductClientRpc()
    {
        Debug.Log("Taking product");
        basicDryingRack.TakeProduct();
    }
}
