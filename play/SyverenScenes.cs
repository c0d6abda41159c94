// The scenes SyverenTestingGrounds and SteamTest (the same grounds, started through Steam).
using System.Collections.Generic;
using Netcode.Transports.Facepunch;
using TMPro;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void SyverenTestingGrounds()
    {
        Grounds();
        Set(Make("ConnectionStarter").AddComponent<ConnectionStarter_SyverenTestingGrounds>(), "startAsHost", true);
    }

    static void SteamTest()
    {
        GameObject canvas = Grounds();
        GameObject.Find("NetworkManager").AddComponent<FacepunchTransport>();
        TMP_Text inHandText = Text<TextMeshProUGUI>("InHandText", canvas);
        inHandText.gameObject.SetActive(false);
        GameObject startingPanel = Make("StartingGamePanel", canvas);
        Text<TextMeshProUGUI>("Text", startingPanel, "Starting game");
        Set(Make("SteamConnectionStarter").AddComponent<SteamConnectionStarter>(), "inHandTXT", inHandText, "startingGamePNL", startingPanel);
    }

    // Everything of the grounds but what starts the connection; returns the Canvas.
    static GameObject Grounds()
    {
        GameObject manager = Make("NetworkManager");
        NetworkManager network = manager.AddComponent<NetworkManager>();

        GameObject canvas = Make("Canvas");
        ItemSlotUI[] slots = new ItemSlotUI[9];
        for (int i = 0; i < 9; i++)
        {
            GameObject slot = Make("Slot" + (i + 1), canvas);
            slots[i] = Set(slot.AddComponent<ItemSlotUI>(), "itemTXT", Text<TextMeshProUGUI>("Text", slot), "background", slot.AddComponent<Image>());
        }
        Set(canvas.AddComponent<InventoryUIManager>(), "inventorySlots", slots);
        ToolInfo(canvas);

        NetworkedPot("BasicPotNetworked", 0, 1, 3);

        Dictionary<string, Item> items = ItemPrefabs();
        List<GameObject> worldPrefabs = new List<GameObject>();
        foreach (KeyValuePair<string, Item> item in items)
            worldPrefabs.Add(Engine.MakeAsset(WorldItem(item.Key, item.Value, 0, 0, 0)));
        WorldItem("Seed", items["Seed"], 3, 1.6f, 0);
        WorldItem("SpaceWeed", items["SpaceWeed"], -3, 1.6f, 0);

        ItemsList itemsList = ScriptableObject.CreateInstance<ItemsList>();
        itemsList.name = "ItemsList";
        itemsList.prefabs = worldPrefabs;
        network.PlayerPrefab = SyverenPlayer(new List<Item>(items.Values), itemsList);
        return canvas;
    }

    // The inactive ToolInfo panel and its ToolInfoUIManager, hiding.
    static void ToolInfo(GameObject canvas)
    {
        GameObject panel = Inactive(Make("ToolInfo", canvas));
        Set(canvas.AddComponent<ToolInfoUIManager>(), "toolTitle", Text<TextMeshProUGUI>("ToolTitle", panel), "toolState", Text<TextMeshProUGUI>("ToolState", panel),
            "productInfo", Text<TextMeshProUGUI>("ProductInfo", panel), "toolInfoUI", panel, "isHiding", true);
    }

    // The networked pot: NetworkObject, BasicPotNetworked (growTime 10) and ControlScript.
    static GameObject NetworkedPot(string name, float x, float y, float z)
    {
        GameObject pot = Pot<BasicPotNetworked>(name, x, y, z, "growTime", 10f);
        pot.AddComponent<NetworkObject>();
        pot.AddComponent<ControlScript>();
        return pot;
    }

    // A growing pot at a position with its parts and materials; settings are field, value pairs.
    static GameObject Pot<T>(string name, float x, float y, float z, params object[] settings) where T : Component
    {
        GameObject pot = Make(name, null, x, y, z);
        Set(pot.AddComponent<BoxCollider>(), "size", new Vector3(1, 2, 1));
        GameObject medium = Inactive(Make("GrowingMedium", pot));
        medium.AddComponent<Renderer>();
        GameObject plant = Make("Plant", pot);
        plant.transform.localScale = Vector3.zero;
        Set(Set(pot.AddComponent<T>(), "growingPot_GO", Make("GrowingPot", pot), "growingMedium_GO", medium, "plant_GO", plant,
            "LightStand_GO", Make("LightStand", pot), "growLight_GO", Make("GrowLight", pot), "plantSeed_GO", Inactive(Make("PlantSeed", pot)),
            "growingMediumWet_M", new Material { name = "Wet" }, "growingMediumDry_M", new Material { name = "Dry" }), settings);
        return pot;
    }

    // The item prefabs (assets) by prefab name, itemPrefab being each itself.
    static Dictionary<string, Item> ItemPrefabs()
    {
        Dictionary<string, Item> items = new Dictionary<string, Item>();
        void Add<T>(string prefab, string itemName, Item.ItemType type, int maxStack) where T : Item
        {
            GameObject go = Engine.MakeAsset(Make(prefab));
            items[prefab] = Set(go.AddComponent<T>(), "itemName", itemName, "itemType", type, "itemPrefab", go, "isStackable", maxStack > 0, "maxStackableAmount", maxStack);
        }
        Add<Item_GrowingMedium>("GrowingMedium", "Growing Medium", Item.ItemType.GrowingMedium, 5);
        Add<Item_WateringCan>("WateringCan", "Watering Can", Item.ItemType.WateringCan, 0);
        Add<Item_Seed>("Seed", "Seed", Item.ItemType.Seed, 10);
        Add<Item_GrowLightStand>("LightStand", "Light Stand", Item.ItemType.LightStand, 0);
        Add<Item_GrowLight>("GrowLight", "Grow Light", Item.ItemType.GrowLight, 0);
        Add<Item_Clippers>("Clippers", "Clippers", Item.ItemType.Clippers, 0);
        Add<Item_Product>("SpaceWeed", "Space Weed", Item.ItemType.Product, 20);
        return items;
    }

    // An item lying in the world: NetworkObject, Item_InGame and a box of 0.5.
    static GameObject WorldItem(string name, Item item, float x, float y, float z)
    {
        GameObject go = Make(name, null, x, y, z);
        go.AddComponent<NetworkObject>();
        go.AddComponent<Item_InGame>().item = item;
        go.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        return go;
    }

    // The player prefab (an asset) at (0,1,0) facing +z, its camera at height 1.6 and the hand below it.
    static GameObject SyverenPlayer(List<Item> items, ItemsList itemsList)
    {
        GameObject player = Engine.MakeAsset(Make("SyverenPlayer", null, 0, 1, 0));
        player.AddComponent<NetworkObject>();
        GameObject cameraLocation = Make("CameraLocation", player, 0, 0.6f);
        Camera camera = Make("Camera", cameraLocation).AddComponent<Camera>();
        GameObject hand = Make("Hand", camera.gameObject, 0.3f, -0.3f, 0.5f);
        Set(player.AddComponent<PlayerLook>(), "camera_location", cameraLocation.transform, "playerCamera", camera);
        Item[] inventory = new Item[9];
        items.GetRange(0, 6).CopyTo(inventory);
        Set(player.AddComponent<InventoryManagerSyveren>(), "inventory", inventory, "ItemsSpawnList", items);
        Set(player.AddComponent<PlayerInHand>(), "InventoryObjects", new GameObject[9], "playerHandTransform", hand.transform, "prefabsList", itemsList);
        Set(player.AddComponent<PlayerUIRayCheck>(), "playerCamera", camera.transform, "rayDistance", 4f);
        return player;
    }
}
