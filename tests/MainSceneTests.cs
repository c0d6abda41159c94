/*
 * Checks the Main scene by running the game as a separate process through PlayRun and matching
 * what its show and inspect commands print, or by loading the scene into this process through
 * InProcess when a test must call a network method directly and read fields. Host starts each
 * script with the host button and a short wait, so later commands run with a spawned player. Each
 * test feeds its whole command script at once and then asserts on the combined output, so order
 * inside the script matters while order between asserts does not.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MainSceneTests
{
    static string Run(string commands)
    {
        return PlayRun.Run("Main", commands);
    }

    static string Host(string commands)
    {
        // The 0.1 s wait gives the host a few frames before the test's own commands run.
        return Run("call GameManager HostButton; wait 0.1; " + commands);
    }

    [Fact]
    public void JoinSetsTheTransportAndStartsAClientWhoseClickIsNotTheHosts()
    {
        string output = Run("type AddressInputField 127.0.0.2; call GameManager OnValueChanged; inspect NetworkManager; type PortInputField 7778; call GameManager OnValueChanged; inspect NetworkManager; "
            + "call GameManager ClientButton; wait 0.1; inspect Player(Clone); key B; mouse 0 -5; click");
        // Typing only the address leaves the port at its default 7777; the next line shows the
        // typed 7778 arrives only after the second OnValueChanged.
        Assert.Contains("UnityTransport: ConnectionAddress=\"127.0.0.2\" Port=7777", output);
        Assert.Contains("UnityTransport: ConnectionAddress=\"127.0.0.2\" Port=7778", output);
        Assert.Contains("Connecting to 127.0.0.2:7778", output);
        // Client id 1 shows this player belongs to the joining client, not to the host's client 0.
        Assert.Contains("OwnerClientId=1", output);
        Assert.Contains("Is Not Host", output);
    }

    [Fact]
    public void HotbarShowsTheItemsAndFollowsKeysAndWheel()
    {
        string output = Host("show; key Alpha2; wait 0.1; show; inspect SlotMarker; scroll -1; inspect SlotMarker");
        // Each slot's printed text holds a backslash and n between the item name and its count,
        // and slot 7 is empty.
        Assert.Contains("MainCanvas/Slot1/Text: GrowingMedium\\n[1X]\nMainCanvas/Slot2/Text: WateringCan\\n[1X]\nMainCanvas/Slot3/Text: Seed\\n[1X]\n"
            + "MainCanvas/Slot4/Text: Light\\n[1X]\nMainCanvas/Slot5/Text: LightStand\\n[1X]\nMainCanvas/Slot6/Text: Clippers\\n[1X]\nMainCanvas/Slot7/Text: ", output);
        Assert.Contains("Player(Clone)/HoldingText: GrowingMedium", output);
        Assert.Contains("Player(Clone)/HoldingText: WateringCan", output);
        // The marker's x is 60 per slot after the first: Alpha2 selects slot 2, giving 60, and one
        // scroll of -1 then moves it on to slot 3, giving 120.
        Assert.Contains("SlotMarker at (60.00, 0.00, 0.00)", output);
        Assert.Contains("SlotMarker at (120.00, 0.00, 0.00)", output);
    }

    [Fact]
    public void UseTakesOneOfTheSelectedItemAndEmptiesTheSlot()
    {
        string output = Host("key Alpha2; key G; wait 0.1; show");
        Assert.Contains("Used Consumable WateringCan", output);
        // The watering can's count of 1 drops to 0, so the slot's text is empty.
        Assert.Contains("MainCanvas/Slot2/Text: \n", output);
    }

    [Fact]
    public void DropLeavesAWorldDropItemAtThePlayer()
    {
        string output = Host("key Alpha3; key X; wait 0.1; show");
        Assert.Contains("Creating WorldDropItem At (0.00, 1.00, 0.00)", output);
        Assert.Contains("WorldDropItem(Clone)/InteractText: Seed[1X]", output);
    }

    [Fact]
    public void PickUpTakesEveryBlockInReachAndDeletesAllButTheKeptOnes()
    {
        // G with slots 2 and 3 selected empties both; the two F presses then fill them with stacks
        // of two.
        string output = Host("key Alpha2; key G; key Alpha3; key G; key F; key F; wait 0.1; show; inspect Fries");
        Assert.Contains("MainCanvas/Slot2/Text: Fries\\n[2X]\nMainCanvas/Slot3/Text: Milkshake\\n[2X]\n", output);
        // Exactly one network object is destroyed: the Fries object vanishes while the Milkshake
        // object stays with one left.
        Assert.Single(Regex.Matches(output, "Destroying NetObject: "));
        Assert.Contains("Error: no object Fries", output);
        Assert.Contains("Milkshake/InteractText: Milkshake[1X]", output);

        InProcess.Load("Main");
        InProcess.Frames(1);
        GameManager gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        gameManager.HostButton();
        Unity.Netcode.NetworkObject player = Unity.Netcode.NetworkManager.Singleton.LocalClient.PlayerObject;
        // Passing the player's own id to the delete RPC must leave the player alive after a frame;
        // Assert.True relies on the object's bool conversion, which in Unity's model is false once
        // destroyed.
        gameManager.DeleteNetworkObjectRpc(player.NetworkObjectId);
        InProcess.Frames(1);
        Assert.True(player);
    }

    [Fact]
    public void BuildModeShowsTheGhostOnTheFloorAndTheHostSpawnsAPot()
    {
        // The first click, with the view level, shows the ghost; tilting the view down by mouse 0
        // -5 lets the second click hit the floor at z 9, and the second B hides the ghost again.
        string output = Host("key B; click; inspect ObjectGhost; mouse 0 -5; click; inspect PlacementGhostPrefab; key B; inspect ObjectGhost; inspect GrowPot(Clone)");
        Assert.Contains("MeshRenderer: m_Enabled=True", output);
        Assert.Contains("Creating GrowPot At (0.00, 0.00, 9.00)", output);
        // Rules out a pot placed at the origin, which is where the first click would have put one.
        Assert.DoesNotContain("Creating GrowPot At (0.00, 0.00, 0.00)", output);
        Assert.Contains("PlacementGhostPrefab at (0.00, 0.00, 9.00)", output);
        Assert.Contains("MeshRenderer: m_Enabled=False", output);
        Assert.Contains("GrowPot(Clone) at (0.00, 0.00, 9.00)", output);
    }

    [Fact]
    public void DriveThroughTakesAnOrderThanksAndSendsTheNextCar()
    {
        // Five seconds let a car arrive and order; G serves it, and six more seconds bring the
        // next car.
        string output = Host("wait 5; show; key G; show; wait 6; inspect SpaceCarWithCustomer(Clone)");
        // Any one of the listed openings followed by any one of the listed items is accepted.
        Assert.Matches("DriveThru/OrdersText: (Hi ill have the uh |Give me some |Im ordering the |Get me |Ill take the |Oi dickhead get me |HMMMMM ill take )"
            + "(Fries|Cheeseburger|Packet of spaceweed|Milkshake|Rocket fuel|Giga Shake)", output);
        Assert.Matches("DriveThru/OrdersText: (Thanks|Cheers Bossman|Ok|Good shit| \\.\\.\\. |Nice|Yum|Tasty)\n", output);
        // The next car is between x 20 and 39.99 on the lane at z 20, with y within 0.09 of zero.
        Assert.Matches(@"SpaceCarWithCustomer\(Clone\) at \((2\d|3\d)\.\d\d, -?0\.0\d, 20\.00\)", output);
        Assert.Contains("NetworkObjectId=8 ", output);
    }

    [Fact]
    public void DryingRackDriesTakesAndLosesTheProduct()
    {
        // Uses Run, not Host, so the rack is worked without starting a network session.
        string output = Run("key E; wait 3; inspect DryingRack; key E; inspect DryingRack; key E; inspect DryingRack; wait 12; inspect DryingRack");
        // Piece 0 is the text before the first inspect, so racks[1] to racks[4] are the four
        // inspects in order.
        string[] racks = output.Split("DryingRack at");
        Assert.Contains("  child Stick5\n", racks[1]);
        Assert.Contains("ammountOnRack=20 maxQualitySteps=6 currentQualityStep=3 ", racks[1]);
        Assert.Contains("ammountInHand=0 ", racks[1]);
        // Taking the product hides the sticks, moving all 20 into the hand; the third E puts them
        // back at quality step 0, and after 12 s the rack is empty.
        Assert.Contains("  child Stick1 (inactive)", racks[2]);
        Assert.Contains("hasProduct=False", racks[2]);
        Assert.Contains("ammountInHand=20 ", racks[2]);
        Assert.Contains("ammountOnRack=20 maxQualitySteps=6 currentQualityStep=0 ", racks[3]);
        Assert.Contains("ammountOnRack=0 maxQualitySteps=6 currentQualityStep=0 ", racks[4]);
        Assert.Contains("hasProduct=False", racks[4]);
    }

    [Fact]
    public void DryingRackResyncSetsTheServersQualityTimerAndAmount()
    {
        InProcess.Load("Main");
        BasicDryingRack rack = GameObject.Find("DryingRack").GetComponent<BasicDryingRack>();
        // Calls the client RPC directly after Load's single frame, passing step 4, timer 0.5, the
        // current time, 20 pieces and two true flags.
        rack.ReSyncWithServerClientRPC(4, 0.5f, Time.time, 20, true, true);
        Assert.Equal(20, rack.ammountOnRack);
        Assert.Equal(4, Field<int>(rack, "currentQualityStep"));
        Assert.Equal(0.5f, Field<float>(rack, "timer"));
        // A full, fully dry rack shows Stick5; after the empty resync on the next line no Stick1
        // is found either.
        Assert.True(rack.hasProduct && rack.isFullyDry && GameObject.Find("Stick5"));
        rack.ReSyncWithServerClientRPC(0, 0, Time.time, 20, false, false);
        Assert.False(rack.hasProduct || rack.isFullyDry || GameObject.Find("Stick1"));
    }

    static T Field<T>(object target, string name)
    {
        // GetField returns null for a missing or public field, so a wrong name throws
        // NullReferenceException, and unboxing to a T other than the field's exact type throws
        // InvalidCastException.
        return (T)target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);
    }

    [Fact]
    public void OldPotGrowsWhileWateredDriesAndIsHarvested()
    {
        // Medium, water and seed start growth without light; after stand and light are added the
        // pot grows at double the rate until watered again and harvested.
        string output = Run("call OldPot AddGrowMedium; call OldPot WaterPlant; call OldPot AddSeed; wait 1.1; call OldPot AddLightStand; call OldPot AddGrowLight; "
            + "wait 2; call OldPot WaterPlant; wait 3; call OldPot HarvistPlant");
        Assert.Equal(2, Regex.Matches(output, @"Growing plant by 0\.125 !No Grow Light \(OldPot\)").Count);
        // The five steps add up to 2 × 0.125 + 3 × 0.25 = 1, after which the pot reports fully
        // grown.
        Assert.Equal(3, Regex.Matches(output, @"Growing plant by 0\.25 \(OldPot\)").Count);
        Assert.Contains("Warning: Growing medium is to dry (OldPot)", output);
        Assert.Contains("Plant is fully grown (OldPot)\nPlant harvested, added to inventory (OldPot)", output);
    }

    [Fact]
    public void HotbarRackAndOldPotRefuseWhatTheCodeRefuses()
    {
        // The second G uses the already empty watering can; the OldPot calls then come in an order
        // that each step must refuse.
        string output = Host("key Alpha2; key G; key G; key E; wait 13; key E; inspect DryingRack; "
            + "call OldPot AddSeed; call OldPot AddGrowLight; call OldPot HarvistPlant; call OldPot AddGrowMedium; call OldPot WaterPlant; call OldPot WaterPlant");
        Assert.Contains("Cannot Use Consumable, None Left!", output);
        Assert.Contains("ammountOnRack=0 ", output);
        Assert.Contains("hasProduct=False", output);
        // The four warnings appear in call order: seed before medium, light before stand, harvest
        // before growth, and a second watering.
        Assert.Contains("Warning: Can't add seed, no grow medium (OldPot)\nWarning: Can't add grow light, no light stand (OldPot)\n"
            + "Warning: Cant harvest, not fully grown (OldPot)\nWarning: Cant water, growing medium is saturated (OldPot)", output);
    }

    [Fact]
    public void AsteroidTurnsAndTheCarBobs()
    {
        // With the scene's, the host's and wait 0.1's frames, 50 frames: one second.
        string output = Host("wait 0.86; inspect Asteroid; inspect SpaceCarWithCustomer(Clone)");
        // A forward of (0.34, 0.00, 0.94) is about a 20 degree turn about the vertical axis from
        // (0, 0, 1), made over the one second.
        Assert.Contains("Asteroid at (0.00, 0.00, 0.00) forward (0.34, 0.00, 0.94)", output);
        // The car's y lies between 0.01 and 0.09, so it has risen above zero.
        Assert.Matches(@"SpaceCarWithCustomer\(Clone\) at \(\d+\.\d\d, 0\.0[1-9], 20\.00\)", output);
    }
}
