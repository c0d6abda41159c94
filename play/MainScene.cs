// The scene Main: host or join, the hotbar, world drops, build mode, the drive-through, the drying
// rack, the old pot and the asteroid.
using TMPro;
using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using UnityEngine;

public static partial class Scenes
{
    static void MainScene()
    {
        GameObject manager = Make("NetworkManager");
        NetworkManager network = manager.AddComponent<NetworkManager>();
        manager.AddComponent<UnityTransport>();

        GameObject gameManager = Make("GameManager");
        GameObject canvas = Make("MainCanvas");
        GameObject[] slots = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            slots[i] = Make("Slot" + (i + 1), canvas, 60 * i);
            Text<TextMeshProUGUI>("Text", slots[i]);
        }
        Set(canvas.AddComponent<InventoryManager>(), "GameManager", gameManager, "SlotMarker", Make("SlotMarker", canvas), "Slots", slots);
        ToolInfo(canvas);
        GameObject address = Make("AddressInputField", canvas);
        address.AddComponent<TMP_InputField>();
        GameObject port = Make("PortInputField", canvas);
        port.AddComponent<TMP_InputField>();

        gameManager.AddComponent<NetworkObject>();
        Set(gameManager.AddComponent<GameManager>(), "NetworkManagerGameObject", manager, "AddressInputField", address, "PortInputField", port,
            "GrowPotPrefab", Engine.MakeAsset(NetworkedPot("GrowPot", 0, 0, 0)).GetComponent<NetworkObject>(),
            "WorldDropItem", Engine.MakeAsset(Interactable("WorldDropItem", 0, 0, 0, "", 0, false)).GetComponent<NetworkObject>());

        Make("PlacementGhostPrefab");
        Make("ObjectGhost").AddComponent<MeshRenderer>().enabled = false;
        Set(Make("Floor", null, 0, -0.5f).AddComponent<BoxCollider>(), "size", new Vector3(200, 1, 200));
        Interactable("Fries", 1, 1, 1, "Fries", 2, false);
        Interactable("Milkshake", -1, 1, 1, "Milkshake", 1, true);

        GameObject driveThru = Make("DriveThru");
        driveThru.AddComponent<NetworkObject>();
        GameObject car = Engine.MakeAsset(Make("SpaceCarWithCustomer"));
        car.AddComponent<NetworkObject>();
        car.AddComponent<SpaceCarScript>();
        Make("Customer", car).AddComponent<ACustomerScript>();
        Set(driveThru.AddComponent<DriveThruManager>(), "OrdersText", Text<TextMeshProUGUI>("OrdersText", driveThru).gameObject,
            "SpaceCarWithCustomerPrefab", car.GetComponent<NetworkObject>(), "EntranceNode", Make("Entrance", driveThru, 40, 0, 20),
            "MiddleNode", Make("Middle", driveThru, 20, 0, 20), "ExitNode", Make("Exit", driveThru, -20, 0, 20));

        GameObject rack = Make("DryingRack", null, 4, 1, 0);
        System.Collections.Generic.List<GameObject> sticks = new System.Collections.Generic.List<GameObject>();
        for (int i = 1; i <= 5; i++)
            sticks.Add(Inactive(Make("Stick" + i, rack)));
        Set(rack.AddComponent<BasicDryingRack>(), "spaceWeedSticks", sticks, "maxQualitySteps", 6, "timeToNextQualityImprovment", 1f);
        rack.AddComponent<BasicDryingRackControls>().ammountInHand = 20;
        rack.AddComponent<NetworkObject>();

        Pot<BasicPot>("OldPot", -4, 1, 0, "growTime", 0.5f, "growTimeMultiplyer", 0f, "growAmmount", 0.25f, "dryingAmmount", 0.25f);
        Make("Asteroid").AddComponent<RotatingAsteroid>();
        network.PlayerPrefab = Player();
    }

    // An InteractBlock holding a name and quantity, with its inactive InteractText and a NetworkObject.
    static GameObject Interactable(string name, float x, float y, float z, string item, int quantity, bool dontDeleteOnPickup)
    {
        GameObject block = Make(name, null, x, y, z);
        Set(block.AddComponent<InteractBlock>(), "InteractText", Inactive(Text<TextMeshProUGUI>("InteractText", block).gameObject),
            "StoredItemName", item, "StoredItemQuantity", quantity, "DontDeleteOnPickup", dontDeleteOnPickup);
        block.AddComponent<NetworkObject>();
        return block;
    }

    // The player prefab (an asset) at (0,1,0) facing +z, its camera at height 1.6.
    static GameObject Player()
    {
        GameObject player = Engine.MakeAsset(Make("Player", null, 0, 1, 0));
        player.AddComponent<NetworkObject>();
        GameObject cameraLocation = Make("CameraLocation", player, 0, 0.6f);
        Camera camera = Make("Camera", cameraLocation).AddComponent<Camera>();
        Set(player.AddComponent<PlayerScript>(), "Camera", camera.gameObject, "HoldingText", Text<TextMeshProUGUI>("HoldingText", player, "").gameObject);
        Set(player.AddComponent<PlayerLook>(), "camera_location", cameraLocation.transform, "playerCamera", camera);
        return player;
    }
}
