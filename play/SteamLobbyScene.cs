// The scene SteamLobby: Steam log-on, the lobby, its members and invites.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void SteamLobby()
    {
        SteamStartUp startUp = Make("SteamStartUp").AddComponent<SteamStartUp>();
        GameObject managerObject = Make("SteamLobbyManager");
        SteamLobbyManager manager = managerObject.AddComponent<SteamLobbyManager>();
        manager.enabled = false;
        startUp.lobbyManager = manager;
        manager.maxPlayers = 4;
        manager.gameScene = "SteamTest";
        GameObject canvas = Make("LobbyCanvas");
        GameObject startButton = Make("StartGameButton", canvas);
        Text<TextMeshProUGUI>("Text", startButton, "Start Game");
        manager.startGameBTN = startButton.AddComponent<Button>();
        manager.steamInvites = Make("Invites", canvas);
        GameObject invite = Engine.MakeAsset(Make("InviteButton"));
        invite.AddComponent<Button>();
        invite.AddComponent<SteamInviteBTN>().friendNameText = Text<TextMeshProUGUI>("FriendName", invite);
        manager.inviteBTNPrefab = invite.GetComponent<SteamInviteBTN>();
        manager.gameStartingPNL = Inactive(Make("GameStartingPanel", canvas));
        Text<TextMeshProUGUI>("Text", manager.gameStartingPNL, "Game is starting");

        SteamLobbyUIManager ui = canvas.AddComponent<SteamLobbyUIManager>();
        ui.lobbyID = Text<TextMeshProUGUI>("LobbyID", canvas);
        ui.lobbyOwnerName = Text<TextMeshProUGUI>("LobbyOwnerName", canvas);
        GameObject card = Engine.MakeAsset(Make("MemberCard"));
        ui.memberCardPrefab = Set(card.AddComponent<SteamMemberCard>(), "plaverNameTXT", Text<TextMeshProUGUI>("PlayerName", card));
        ui.memberCards = new System.Collections.Generic.List<GameObject>();
        ui.MembersListTransform = Make("MembersList", canvas).transform;
    }
}
