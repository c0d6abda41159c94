using Steamworks;
using Steamworks.Data;
using TMPro;
using UnityEngine;

public class SteamInviteBTN : MonoBehaviour
{    
    public Lobby inviteLobby;                                       // Lobby of this invitation
    public TMP_Text friendNameText;                                 // Display the inviter's name

    public void JoinFriend()
    {
        SteamLobbyManager.instance.currentLobby.Leave();                                        // Leave current lobby
        inviteLobby.Join();                                                                     // Join new lobby
    }
}
