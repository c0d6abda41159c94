/*
 * Starts a Netcode host or client from the Steam lobby held by SteamLobbyManager. The lobby owner
 * hosts, and everyone else connects through the Facepunch transport to the owner's Steam ID. Once
 * the server starts, the owner marks the lobby as started.
 */
using Netcode.Transports.Facepunch;
using Steamworks.Data;
using Steamworks;
using TMPro;
using Unity.Netcode;
using UnityEngine;

public class SteamConnectionStarter : MonoBehaviour
{
    public Lobby currentLobby;

    public TMP_Text inHandTXT;

    public GameObject startingGamePNL;

    void Start()
    {
        // Subscribed before StartHost so the host's own callbacks are not missed.
        NetworkManager.Singleton.OnServerStarted += OnServerStarted;
        NetworkManager.Singleton.OnClientConnectedCallback += OnClientConnectedCallback;

        if (SteamLobbyManager.instance)
        {
            currentLobby = SteamLobbyManager.instance.currentLobby;
            // Must be set before StartClient, which connects to this ID.
            NetworkManager.Singleton.GetComponent<FacepunchTransport>().targetSteamId = currentLobby.Owner.Id;

            if (currentLobby.IsOwnedBy(SteamClient.SteamId))
                NetworkManager.Singleton.StartHost();
            else
                NetworkManager.Singleton.StartClient();

        }
    }

    void OnClientConnectedCallback(ulong clientId)
    {
        // Runs for any connecting client and swaps the loading panel for the in-hand text.
        inHandTXT.gameObject.SetActive(true);
        startingGamePNL.SetActive(false);
    }

    void OnServerStarted()
    {
        if (currentLobby.IsOwnedBy(SteamClient.SteamId))
        {
            currentLobby.SetGameServer(SteamClient.SteamId);
            currentLobby.SetData("Has Started", "Yes");
            Debug.Log("Has game started " + currentLobby.GetData("Has Started") + $" ({name})");
            Debug.Log("Sent game started callback, and set lobby data" + $" ({name})");
        }
    }
}
