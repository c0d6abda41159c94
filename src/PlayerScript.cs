/*
 * Drives a networked player. The owner reads the selected inventory item, converts it to a number
 * and stores it in a network variable that only the server writes. Every instance shows that
 * item's name in HoldingText. The owner can also toggle build mode with B. Build mode shows a
 * ghost mesh, moves a placement ghost to a snapped grid position under the mouse, and asks the
 * GameManager to spawn a grow pot there on left click. Scene objects are looked up by name each
 * frame until they are found.
 */
using Unity.Netcode;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PlayerScript : NetworkBehaviour
{
    /// <summary>
    /// Every instance can read this value but only the server can write it, so an owner that is not
    /// the server must go through SetCurrHoldingNetVarRpc.
    /// </summary>
    private NetworkVariable<int> CurrentHoldingNetVar = new NetworkVariable<int>(0, NetworkVariableReadPermission.Everyone, NetworkVariableWritePermission.Server);
    
    public bool IsBuildMode;

    NetworkObject NetObject;

    GameObject GameManager;
    GameObject PlacementGhost;
    GameObject ObjectGhost;
    public GameObject Camera;

    [SerializeField] GameObject HoldingText;
    GameObject MostRecentInteractable;

    GameObject MainCanvas;

    // Start is called before the first frame update
    void Start()
    {
        if (IsServer)
        {
            CurrentHoldingNetVar.Value = 0;
        }

        NetObject = GetComponent<NetworkObject>();

        // Only the owning player keeps its child camera rendering.
        if (!NetObject.IsOwner)
        {
            Camera camera = gameObject.GetComponentInChildren<Camera>();

            if (camera != null) camera.enabled = false;
        }
    }

    public void DoInvokeSpawnItem(string Item, Vector3 Position)
    {
        // Does nothing until Update has found the GameManager object.
        if (GameManager != null)
        {
            GameManager.GetComponent<GameManager>().InvokeSpawnItem(Item, Position);
        }
    }

    private Vector3 GetPlacementPosFromHitPos(Vector3 HitPos)
    {
        float Size = 3;

        // Snaps each axis down to a multiple of 3. For example, x 7.5 gives floor(2.5)*3 = 6, and
        // x -1 gives floor(-0.33)*3 = -3.
        return new Vector3(Mathf.Floor(HitPos.x / Size) * Size, Mathf.Floor(HitPos.y / Size) * Size, Mathf.Floor(HitPos.z / Size) * Size);
    }

    [Rpc(SendTo.Server)]
    private void SetCurrHoldingNetVarRpc(int num)
    {
        CurrentHoldingNetVar.Value = num;
    }

    // Update is called once per frame
    void Update()
    {
        if (MainCanvas == null)
        {
            MainCanvas = GameObject.Find("MainCanvas");
        }

        if (PlacementGhost == null)
        {
            PlacementGhost = GameObject.Find("PlacementGhostPrefab");
        }

        if (ObjectGhost == null)
        {
            ObjectGhost = GameObject.Find("ObjectGhost");
        }

        if (GameManager == null)
        {
            GameManager = GameObject.Find("GameManager");
        }

        if (CurrentHoldingNetVar != null)
        {
            // Runs on every instance, so other players' held items are shown as well.
            HoldingText.GetComponent<TMP_Text>().text = MainCanvas.GetComponent<InventoryManager>().GetItemNameFromNum(CurrentHoldingNetVar.Value);
        }

        if (NetObject.IsOwner)
        {
            if (MainCanvas != null)
            {
                InventoryItem item = MainCanvas.GetComponent<InventoryManager>().GetSelectionItem();

                if (item != null)
                {
                    // The server writes the variable directly; clients send the number through the
                    // server RPC.
                    if (IsServer)
                    {
                        CurrentHoldingNetVar.Value = MainCanvas.GetComponent<InventoryManager>().GetNumFromItemName(item.GetName());
                    }
                    else
                    {
                        SetCurrHoldingNetVarRpc(MainCanvas.GetComponent<InventoryManager>().GetNumFromItemName(item.GetName()));
                    }
                    
                }
            }


            if (Input.GetKeyDown(KeyCode.B))
            {
                IsBuildMode = !IsBuildMode;
            }


            if (IsBuildMode)
            {
                // enable object ghost
                if (ObjectGhost != null)
                {
                    ObjectGhost.GetComponent<MeshRenderer>().enabled = true;
                }

                RaycastHit hit;

                if (Physics.Raycast(Camera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out hit))
                {
                    Debug.DrawLine(Camera.transform.position, hit.point);
                }

                // On a miss, hit keeps its default value and its collider is null, so no spawn and
                // no ghost move happen.
                if (Input.GetMouseButtonDown(0) && hit.collider != null)
                {
                    DoInvokeSpawnItem("GrowPot", GetPlacementPosFromHitPos(hit.point));
                }

                if (PlacementGhost != null && hit.collider != null)
                {
                    PlacementGhost.transform.position = GetPlacementPosFromHitPos(hit.point); 
                }
            }
            else
            {
                // disable object ghost
                if (ObjectGhost != null)
                {
                    ObjectGhost.GetComponent<MeshRenderer>().enabled = false;
                }
            }
        }
    }
}
