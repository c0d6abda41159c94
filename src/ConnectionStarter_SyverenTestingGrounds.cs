/*
 * Starts networking when the scene begins: as host if startAsHost is ticked, otherwise as client.
 */
using Unity.Netcode;
using UnityEngine;


public class ConnectionStarter_SyverenTestingGrounds : MonoBehaviour
{
    public bool startAsHost;

    private void Start()
    {
        if (startAsHost)
            NetworkManager.Singleton.StartHost();
        else
            NetworkManager.Singleton.StartClient();
    }
}
