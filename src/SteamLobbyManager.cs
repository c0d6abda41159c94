using Steamworks;
using Steamworks.Data;
using System.Collections.Generic;
using TMPro;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SteamLobbyManager : NetworkBehaviour
{
    public string steamName;                                    // Store the player's user name
    public Steamworks.SteamId steamID;                          // Store the player's Steam ID
    public int maxPlayers;                                      // Limit the size of the lobby
    public Lobby currentLobby;                                  // Lobby this client is currently in
    
    public string gameScene;                                    // The next scene to load (SteamTest)
    
    public static SteamLobbyManager instance;
    
    public Button startGameBTN;                                 // Button to start the game
    public GameObject steamInvites;                             // GameObject to hold current invites
    public SteamInviteBTN inviteBTNPrefab;                      // Prefab to store an invite button
    public GameObject gameStartingPNL;                          // Canvas object to show when starting the game


    void Start()
    {
        if (instance)                                           // Enforce only one LobbyManager
        {
            Destroy(this);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);                          // This object will persist between scenes changes

        SteamMatchmaking.OnLobbyEntered += OnLobbyEntered;      // Put callbacks in place
        SteamMatchmaking.OnLobbyInvite += OnLobbyInvite;
        SteamMatchmaking.OnLobbyGameCreated += OnLobbyGameCreated;
        SteamMatchmaking.OnLobbyMemberJoined += OnLobbyMemberJoined;

        steamName = SteamClient.Name;                           // Get the player's Steam Name
        steamID = SteamClient.SteamId;                          // And Steam ID
    
        SteamMatchmaking.CreateLobbyAsync(maxPlayers);          // Attempt to create a lobby (callback is OnLobbyEntered)
    }

    private void OnLobbyMemberJoined(Lobby lobby, Friend friend)        // Call back for when a new player joins the lobby
    {
        currentLobby = lobby;
        Debug.Log(friend.Name + " joined the lobby (" + gameObject.name + ")");
        UpdateMembersList();
    }
    private void OnLobbyGameCreated(Lobby lobby, uint ip, ushort port, SteamId serverId)       // Call back for when the lobby is ready to go
    {
        if (!currentLobby.IsOwnedBy(SteamClient.SteamId))
        {
            Debug.Log("Game is starting (" + gameObject.name + ")");
            SceneManager.LoadScene(gameScene);                                                  // Switch scene (SteamTest)
        }
        else
        {
            Debug.Log("Game is starting for other players (" + gameObject.name + ")");
        }
    }

    private void OnLobbyInvite(Friend friend, Lobby lobby)      // Callback for when we are invited to a lobby
    {
        Debug.Log(friend.Name + " invited you to " + lobby.Owner.Name + "'s lobby (" + gameObject.name + ")");

        SteamInviteBTN btn = Instantiate(inviteBTNPrefab, steamInvites.transform);
        btn.inviteLobby = lobby;
        btn.friendNameText.text = friend.Name;
        Destroy(btn.gameObject, 20f);                        // Invitations only live for 20 seconds
    }

    private void OnLobbyEntered(Lobby lobby)                    // Callback for when we enter a lobby
    {
        currentLobby = lobby;
        Debug.Log("You have joined " + lobby.Owner.Name + "'s lobby (" + gameObject.name + ")");

        UpdateMembersList();
        startGameBTN.gameObject.SetActive(currentLobby.IsOwnedBy(SteamClient.SteamId));         // Only show start game button for the lobby's owner

        if (currentLobby.IsOwnedBy(SteamClient.SteamId))                                        // If we are the owner
        {
            currentLobby.SetFriendsOnly();                                                      // Make sure we can only get friend requests
            currentLobby.SetJoinable(true);                                                      // Allow other clients to join
        } 
        else
        {
            if (currentLobby.GetData("Has Started") == "Yes")                                   // If we are NOT the lobby leader, and the game has started
            {
                Debug.Log("Game is starting (" + gameObject.name + ")");
                SceneManager.LoadScene(gameScene);                                              // Switch scene (SteamTest)
            }
        }
    }

    public void UpdateMembersList() 
    {
        SteamLobbyUIManager.instance.UpdateMemberList(currentLobby, currentLobby.Id.ToString(), currentLobby.Owner.Name);               // Update the Member List on the UI by calling SteamLobbyUIManager.instance.UpdateMemberList()
                            // parameters are currentLobby, currentLobby Id, currentLobby Owner Name
    }

    public void StartGame()                                     // Attached to the start game button
    {
        if (currentLobby.IsOwnedBy(SteamClient.SteamId))        // If we are the leader 
        {
            Debug.Log("You are starting the game (" + gameObject.name + ")");
            gameStartingPNL.SetActive(true);                    // Show the game is starting canvas
            SceneManager.LoadScene(gameScene);                  // Switch scene (SteamTest)
        }
    }
}
