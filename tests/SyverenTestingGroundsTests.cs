/*
 * Checks the SyverenTestingGrounds scene, mostly through a game process after a 0.1 s wait, and
 * loads it into this process where a test starts as client or calls resync RPCs directly. Aiming
 * is done by turning with mouse moves, the hotbar by keys and the wheel; the asserts read slot
 * texts, the green or white slot highlight, the active child of the hand, the tool info panel and
 * pot messages. Several tests trace positions: in this scene 22.5 mouse units turn the view 45
 * degrees.
 */
using Unity.Netcode;
using UnityEngine;
using Xunit;

public class SyverenTestingGroundsTests
{
    /// <summary>
    /// The highlighted slot's color as inspect prints it; the other slots print White.
    /// </summary>
    const string Green = "color=RGBA(0.000, 1.000, 0.000, 1.000)";
    const string White = "color=RGBA(1.000, 1.000, 1.000, 1.000)";

    // What inspect printed of the n-th object inspected.
    static string Inspected(string output, int n)
    {
        // Piece 0 is the text before the first inspect, so n counts inspects from 1; a missing
        // inspect throws.
        return output.Split(" at (")[n];
    }

    static string Run(string commands)
    {
        return PlayRun.Run("SyverenTestingGrounds", "wait 0.1; " + commands);
    }

    [Fact]
    public void StartSpawnsTheOwnedPlayerWithTheHotbarAndSlotOneInHand()
    {
        string output = Run("show; inspect Slot1; inspect Hand; inspect SyverenPlayer(Clone)");
        Assert.Contains("Canvas/Slot1/Text: Growing Medium X 1\nCanvas/Slot2/Text: Watering Can\nCanvas/Slot3/Text: Seed X 1\n"
            + "Canvas/Slot4/Text: Light Stand\nCanvas/Slot5/Text: Grow Light\nCanvas/Slot6/Text: Clippers\nCanvas/Slot7/Text: \n", output);
        Assert.Contains(Green, output);
        Assert.Contains("  child GrowingMedium(Clone)\n  child WateringCan(Clone) (inactive)\n", output);
        Assert.Contains("currentItem=GrowingMedium ", output);
    }

    [Fact]
    public void StartsAClientWhenNotStartingAsHost()
    {
        InProcess.Load("SyverenTestingGrounds");
        // Set after Load's single frame, before the two further frames; the asserts show the game
        // then ran as a client only, with the player owned by client 1.
        GameObject.Find("ConnectionStarter").GetComponent<ConnectionStarter_SyverenTestingGrounds>().startAsHost = false;
        InProcess.Frames(2);
        NetworkManager manager = NetworkManager.Singleton;
        Assert.True(manager.IsClient && !manager.IsHost && !manager.IsServer);
        Assert.Equal(1UL, manager.LocalClient.PlayerObject.OwnerClientId);
        Assert.True(manager.LocalClient.PlayerObject.IsOwner);
    }

    [Fact]
    public void MouseTurnsAndTiltsUntilEscapeFreesTheCursor()
    {
        string output = Run("mouse 45 0; inspect Camera; mouse 0 -22.5; inspect Camera; key Escape; mouse 45 0; inspect Camera; key Escape; mouse 45 0; inspect Camera");
        // 45 units turn the view 90 degrees to face +x; rounding can print -0.00, hence Replace.
        Assert.Contains("forward (1.00, 0.00, 0.00)", output.Replace("-0.00", "0.00"));
        // Tilting by -22.5 looks 45 degrees down; after Escape a mouse move changes nothing, so
        // this forward prints twice.
        Assert.Equal(2, output.Split("forward (0.71, -0.71, 0.00)").Length - 1);
        // With the cursor locked again, 45 more units turn to face -z, 180 degrees from the start.
        Assert.Contains("forward (0.00, -0.71, -0.71)", output.Replace("-0.00,", "0.00,"));
    }

    [Fact]
    public void HotbarKeysAndWheelMoveTheHighlightTheHandAndTheCurrentItem()
    {
        string output = Run("key Alpha2; inspect Slot1; inspect Slot2; inspect Hand; inspect SyverenPlayer(Clone); scroll 1; inspect Slot3; scroll -1; scroll -1; inspect Slot1");
        Assert.Contains(White, Inspected(output, 1));
        Assert.Contains(Green, Inspected(output, 2));
        Assert.Contains("  child GrowingMedium(Clone) (inactive)\n  child WateringCan(Clone)\n  child Seed(Clone) (inactive)", output);
        Assert.Contains("currentItem=WateringCan ", output);
        // Inspects 5 and 6: scroll 1 moves on to Slot3 here, and two scrolls of -1 go back to
        // Slot1.
        Assert.Contains(Green, Inspected(output, 5));
        Assert.Contains(Green, Inspected(output, 6));
    }

    [Fact]
    public void ToolInfoShowsThePotAWorldItemOrNothing()
    {
        string output = Run("show; mouse 22.5 0; show; mouse 22.5 0; show; mouse -45 0; wait 0.1; show");
        Assert.Contains("Canvas/ToolInfo/ToolTitle: Basic Plant Pot\nCanvas/ToolInfo/ToolState: Needs: Growing Medium\n", output);
        Assert.Contains("Canvas/ToolInfo/ToolTitle: Seed\nCanvas/ToolInfo/ToolState:  X 1\n", output);
        // The view first faces the pot; at 45 degrees nothing is aimed at, so only three of the
        // four shows print a title; at 90 degrees the seed item is seen.
        Assert.Equal(3, output.Split("ToolTitle").Length - 1);
        Assert.EndsWith("ToolTitle: Basic Plant Pot\nCanvas/ToolInfo/ToolState: Needs: Growing Medium\nCanvas/ToolInfo/ProductInfo: Product: No Seed\n", output);
    }

    [Fact]
    public void ThePotGrowsWithEachItemAndIsHarvested()
    {
        string output = Run("key Alpha1; key E; show; key Alpha2; key E; show; key Alpha3; key E; show; key Alpha4; key E; key Alpha5; key E; show; "
            + "wait 8; mouse 22.5 0; mouse -22.5 0; show; key Alpha6; key E; show");
        string[] states = { "Needs: Water", "Needs: A Seed", "Growing at half rate, no grow light", "Growing at full rate",
            "Plant is fully grown, use clippers to harvest", "Needs: Growing Medium" };
        int at = 0;
        // Each state must appear after the previous one; IndexOf gives -1 when missing, failing
        // with the state as message.
        foreach (string state in states)
            Assert.True((at = output.IndexOf("ToolState: " + state, at)) > 0, state);
        Assert.Contains("Plant harvested, added to inventory (BasicPotNetworked)", output);

        string seed = Run("key Alpha1; key E; key Alpha2; key E; key Alpha3; key E; mouse 22.5 0; mouse 22.5 0; wait 1.1; show");
        // Aiming at the seed item leaves the product line empty.
        Assert.EndsWith("ToolTitle: Seed\nCanvas/ToolInfo/ToolState:  X 1\nCanvas/ToolInfo/ProductInfo: \n", seed);
    }

    [Fact]
    public void ThePotRefusesASeedWithoutMediumAndClippersBeforeItIsGrown()
    {
        // Seed comes before medium and clippers before growth, so both are refused.
        string output = Run("key Alpha3; key E; key Alpha1; key E; key Alpha6; key E");
        Assert.Contains("Warning: Can't add seed, no grow medium (BasicPotNetworked)", output);
        Assert.Contains("Warning: Cant harvest, not fully grown (BasicPotNetworked)", output);
    }

    [Fact]
    public void PickUpStacksOnAHeldStackOrTakesTheFirstEmptySlot()
    {
        // Turning to 90 degrees picks up the seed onto the held seed stack; turning back to -90
        // degrees in three moves finds Space Weed, which takes the first empty slot, 7.
        string output = Run("mouse 22.5 0; mouse 22.5 0; key E; mouse -22.5 0; mouse -45 0; mouse -22.5 0; key E; show; inspect Seed; key Alpha2; inspect Hand");
        Assert.Contains("Canvas/Slot3/Text: Seed X 2\n", output);
        Assert.Contains("  child GrowingMedium(Clone) (inactive)\n  child WateringCan(Clone)\n", output);
        Assert.Contains("Canvas/Slot7/Text: Space Weed X 1\n", output);
        Assert.Contains("Error: no object Seed", output);
    }

    [Fact]
    public void DropLeavesTheWorldItemAtTheHandOrShrinksTheStack()
    {
        // After both pickups, G drops the Space Weed from slot 7 and one seed from slot 3; the
        // last mouse move aims at the dropped weed.
        string output = Run("mouse 22.5 0; mouse 22.5 0; key E; mouse -22.5 0; mouse -45 0; mouse -22.5 0; key E; key Alpha7; key G; key Alpha3; key G; key Alpha8; key G; show; "
            + "mouse 15.5 -13.5; show");
        Assert.Contains("Canvas/Slot3/Text: Seed X 1\n", output);
        Assert.Contains("Canvas/Slot7/Text: \n", output);
        Assert.Contains("Canvas/ToolInfo/ToolTitle: Space Weed\n", output);
    }

    [Fact]
    public void ResyncSendsAServerStateOnlyToAStaleClientAndAFreshPotTakesIt()
    {
        InProcess.Load("SyverenTestingGrounds");
        InProcess.Frames(5);
        BasicPotNetworked pot = GameObject.Find("BasicPotNetworked").GetComponent<BasicPotNetworked>();
        // The two calls differ only in the seventh argument, and only the call with it true makes
        // the server resync.
        string same = InProcess.Output(() => pot.CheckReSyncRPC(1, 0, 0, 10, 0, 0, false, false, false, false, false, false, false));
        string stale = InProcess.Output(() => pot.CheckReSyncRPC(1, 0, 0, 10, 0, 0, true, false, false, false, false, false, false));
        Assert.DoesNotContain("ReSyncWithServer was called", same);
        Assert.Contains("ReSyncWithServer was called (BasicPotNetworked)", stale);

        InProcess.Load("SyverenTestingGrounds");
        InProcess.Frames(5);
        pot = GameObject.Find("BasicPotNetworked").GetComponent<BasicPotNetworked>();
        // On a freshly loaded pot the second argument, 0.4, is shown as 40% Grown once SendUIInfo
        // runs.
        pot.ReSyncWithServerClientRPC(0.9f, 0.4f, 10, 0, 0, true, true, true, true, true, true, false, Time.time);
        pot.SendUIInfo();
        Assert.Equal("Growing at full rate", GameObject.Find("ToolState").GetComponent<TMPro.TMP_Text>().text);
        Assert.Equal("Product: Space Weed, 40% Grown", GameObject.Find("ProductInfo").GetComponent<TMPro.TMP_Text>().text);
        Assert.True(pot.hasGrowMedium && pot.hasSeed && pot.hasLightStand && pot.hasLight && pot.isWatered);
    }
}
