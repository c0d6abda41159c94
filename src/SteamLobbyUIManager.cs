using Steamworks;
using Steamworks.Data;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class SteamLobbyUIManager : MonoBehaviour
{
    public TMP_Text lobbyID;                                            // Text to display Lobby ID
    public TMP_Text lobbyOwnerName;                                     // Text to display Owner Name
    public SteamMemberCard memberCardPrefab;                            // Prefab for a player data display (player name, icon, etc...)
    public List<GameObject> memberCards;                                // A list to hold all member cards
    public Transform MembersListTransform;                              // Where to put the player's cards in the UI
    
    public static SteamLobbyUIManager instance;

    void Start()
    {
        if (instance)
        {
            Destroy(gameObject);
        }
        instance = this;
    }

    public void UpdateMemberList(Lobby lobby, string _lobbyID, string _ownerName)
    {
        lobbyID.text = "Lobby ID: " + _lobbyID;                     // Set Lobby ID
        lobbyOwnerName.text = "Lobby Owner Name: " + _ownerName;    // Set Lobby Owner
        
            Debug.Log("Updating members");                               // Clear existing members list
        if (memberCards.Count > 0)
        {
            foreach (GameObject memberCard in memberCards)
            {
                Destroy(memberCard);
            }
        }

        foreach (Friend friend in lobby.Members)                   // For every member in this lobby
        {
            SteamMemberCard card = Instantiate(memberCardPrefab, MembersListTransform);
            card.playerName = friend.Name;
            memberCards.Add(card.gameObject);
            Debug.Log("Member added " + friend.Name);
        }
    }
}
