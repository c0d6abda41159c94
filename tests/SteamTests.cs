/*
 * Plays the SteamLobby scene in a game process, each script after a 0.2 s wait so Steam can log in
 * and the own lobby can open. Commands such as friend-join, friend-invite and friend-start make
 * named friends act, and the asserts check the lobby texts, member cards, invite buttons and how
 * the game starts as host or client. Several tests take a substring from a log line so that only
 * what printed after that point is checked.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

public class SteamTests
{
    static string Run(string commands)
    {
        return PlayRun.Run("SteamLobby", "wait 0.2; " + commands);
    }

    [Fact]
    public void LogOnEnablesTheLobbyManagerOrFailsWhenSteamIsOffline()
    {
        Assert.Contains("Steam has logged in (SteamStartUp)\nYou have joined Tester's lobby (SteamLobbyManager)", Run(""));
        // STEAM_OFFLINE makes the login fail: the output starts with the error, no lobby is joined
        // and the lobby id stays empty.
        string offline = PlayRun.Run("SteamLobby", "wait 0.2; show", new Dictionary<string, string> { ["STEAM_OFFLINE"] = "1" });
        Assert.StartsWith("Error: Steam did not start up correctly, Exception: ", offline);
        Assert.DoesNotContain("lobby", offline);
        Assert.Contains("LobbyCanvas/LobbyID: \n", offline);
    }

    [Fact]
    public void TheOwnersLobbyShowsItsIdOwnerMemberAndStartButton()
    {
        string output = Run("show");
        Assert.Matches(@"LobbyCanvas/LobbyID: Lobby ID: \d+\n", output);
        Assert.Contains("LobbyCanvas/LobbyOwnerName: Lobby Owner Name: Tester\n", output);
        // Exactly one member card, the owner's own.
        Assert.Single(Regex.Matches(output, "MemberCard\\(Clone\\)/PlayerName: Tester\n"));
        Assert.Contains("LobbyCanvas/StartGameButton/Text: Start Game", output);
    }

    [Fact]
    public void AJoiningFriendGetsAMemberCard()
    {
        string output = Run("friend-join FriendB; show");
        Assert.Contains("FriendB joined the lobby (SteamLobbyManager)", output);
        // Cards follow join order, owner first.
        Assert.Contains("MemberCard(Clone)/PlayerName: Tester\nLobbyCanvas/MembersList/MemberCard(Clone)/PlayerName: FriendB\n", output);
    }

    [Fact]
    public void AnInviteShowsAButtonForTwentySeconds()
    {
        string output = Run("friend-invite FriendA; show; wait 19.9; show; wait 0.2; show");
        Assert.Contains("FriendA invited you to FriendA's lobby (SteamLobbyManager)", output);
        // Of the three shows, at 0, 19.9 and 20.1 seconds, only the first two find the button.
        Assert.Equal(2, Regex.Matches(output, "LobbyCanvas/Invites/InviteButton\\(Clone\\)/FriendName: FriendA\n").Count);
    }

    [Fact]
    public void JoiningAFriendLeavesTheOwnLobbyForTheFriends()
    {
        string output = Run("friend-invite FriendA; call InviteButton(Clone) JoinFriend; wait 0.1; show");
        // Asserts only on text after the join line; if that line is missing, IndexOf gives -1 and
        // Substring throws.
        string joined = output.Substring(output.IndexOf("You have joined FriendA's lobby (SteamLobbyManager)"));
        Assert.Contains("LobbyOwnerName: Lobby Owner Name: FriendA\n", joined);
        Assert.Contains("MemberCard(Clone)/PlayerName: FriendA\nLobbyCanvas/MembersList/MemberCard(Clone)/PlayerName: Tester\n", joined);
        // Only the lobby's owner is shown a start button.
        Assert.DoesNotContain("StartGameButton", joined);
    }

    [Fact]
    public void TheOwnerStartsTheGameAsHostAndTellsTheOthers()
    {
        string output = Run("call SteamLobbyManager StartGame; show; wait 0.2; show; inspect NetworkManager; inspect SyverenPlayer(Clone)");
        Assert.Contains("You are starting the game (SteamLobbyManager)", output);
        Assert.Contains("Canvas/StartingGamePanel/Text: Starting game\n", output);
        // The panel shows while starting and is gone once the starter reports the game started.
        string started = output.Substring(output.IndexOf("Has game started Yes (SteamConnectionStarter)"));
        Assert.Contains("Game is starting for other players (SteamLobbyManager)", started);
        Assert.Contains("Canvas/InHandText: ", started);
        Assert.DoesNotContain("StartingGamePanel", started);
        Assert.Contains("FacepunchTransport: targetSteamId=76561197960265729 ", output);
        Assert.Contains("OwnerClientId=0 ", output);

        // Reloading the scene and starting again must not join a lobby a second time, and the
        // player still belongs to the host's client 0.
        string reloaded = Run("scene SteamLobby; wait 0.2; call SteamLobbyManager StartGame; wait 0.3; inspect SyverenPlayer(Clone)");
        Assert.Single(Regex.Matches(reloaded, "You have joined"));
        Assert.Contains("OwnerClientId=0 ", reloaded);
    }

    [Fact]
    public void AMemberFollowsTheOwnersStartAsAClient()
    {
        // After joining FriendA's lobby, FriendA's start makes this game follow as a client, so
        // its player belongs to client 1.
        string output = Run("friend-invite FriendA; call InviteButton(Clone) JoinFriend; wait 0.1; friend-start FriendA; wait 0.2; show; inspect NetworkManager; inspect SyverenPlayer(Clone)");
        Assert.Contains("Game is starting (SteamLobbyManager)", output);
        Assert.Contains("Canvas/InHandText: ", output);
        Assert.DoesNotContain("StartingGamePanel", output);
        Assert.Contains("FacepunchTransport: targetSteamId=76561197960265730 ", output);
        Assert.Contains("OwnerClientId=1 ", output);

        // FriendC starts before the invite is accepted; joining afterwards still starts the game.
        string late = Run("friend-invite FriendC; friend-start FriendC; call InviteButton(Clone) JoinFriend; wait 0.2; show");
        Assert.Contains("You have joined FriendC's lobby (SteamLobbyManager)", late);
        Assert.Contains("Game is starting (SteamLobbyManager)", late);
        Assert.Contains("Canvas/InHandText: ", late);
    }
}
