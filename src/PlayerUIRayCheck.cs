/*
 * Shows a hover panel for whatever the player's camera is aimed at, within rayDistance. Each frame
 * casts a ray and decides between showing and hiding: while the panel is hidden any hit may show
 * it, while it is shown only the same target it last showed keeps it up. tempItem and
 * lastInteracted remember that target between frames. A miss, or a different target, hides the
 * panel and resets the remembered control.
 */
using UnityEngine;

public class PlayerUIRayCheck : MonoBehaviour
{
    [SerializeField]
    private Transform playerCamera;
    [SerializeField]
    private float rayDistance;
    [SerializeField]
    private LayerMask toolLayerMask;
    [SerializeField]
    private InventoryManagerSyveren player;
    [SerializeField]
    private ControlScript lastInteracted;

    public Item_InGame tempItem;

    private void Start()
    {
        player = gameObject.GetComponent<InventoryManagerSyveren>();
    }

    void Update()
    {
        // Passes when the panel is hidden, or the hit matches both remembered components; null
        // compares equal here, so with nothing remembered a hit with neither component also keeps
        // the panel up.
        if(Physics.Raycast(playerCamera.position , playerCamera.forward , out RaycastHit hit , rayDistance) && (ToolInfoUIManager.instance.isHiding || (hit.collider.gameObject.GetComponent<Item_InGame>() == tempItem && hit.collider.gameObject.GetComponent<ControlScript>() == lastInteracted)))
        {
            if(hit.collider.gameObject.GetComponent<BasicPotNetworked>())
            {
                if(ToolInfoUIManager.instance.isHiding)
                {
                    hit.collider.gameObject.GetComponent<BasicPotNetworked>().SendUIInfo();
                    lastInteracted = hit.collider.gameObject.GetComponent<ControlScript>();
                    // Hands the owning inventory to the pot's control so it can act on the player.
                    lastInteracted.SetPlayer(player);
                }
            }

            if (hit.collider.gameObject.GetComponent<Item_InGame>() && ToolInfoUIManager.instance.isHiding)
            {
                Item item = hit.collider.gameObject.GetComponent<Item_InGame>().item;

                if (item.isStackable)
                {
                    ToolInfoUIManager.instance.SetAndShowUI(item.itemName, $" X {item.currentStackedAmount}", "");
                }
                if (!item.isStackable)
                {
                    ToolInfoUIManager.instance.SetAndShowUI(item.itemName, " X 1", "");
                }
                // Remembered so the next frame's check recognises the same item and leaves the
                // panel open.
                tempItem = hit.collider.gameObject.GetComponent<Item_InGame>();

            }
        }
        else
        {
            if(!ToolInfoUIManager.instance.isHiding)
            {
                ToolInfoUIManager.instance.HideUI();
                tempItem = null;
                // Only pots set lastInteracted, so it can be null after an item was shown.
                if (lastInteracted != null)
                {
                    lastInteracted.Reset();
                    lastInteracted = null;
                }
            }
        }
    }
}
