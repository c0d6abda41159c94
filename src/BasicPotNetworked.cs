/*
 * Runs one networked plant pot: players add a growing medium, seed, light stand and grow light,
 * water it, let it grow and then harvest it. FixedUpdate drives the growth from shared fields:
 * growth advances, the medium dries and the pot becomes fully grown. The Add and Water methods
 * change those same fields and refresh the tool info panel. When an object spawns on a client, it
 * sends its local state to the server. If anything differs, the server sends its own state back to
 * that client only, and the client replays it through the same Add and Water methods.
 */
using System;
using Unity.Collections;
using Unity.Netcode;
using UnityEngine;

public class BasicPotNetworked : NetworkBehaviour
{

    //GameObjects
    [Header("Game Objects")]
    [SerializeField] private GameObject growingPot_GO;
    [SerializeField] private GameObject growingMedium_GO;
    [SerializeField] private GameObject plant_GO;
    [SerializeField] private GameObject LightStand_GO;
    [SerializeField] private GameObject growLight_GO;
    [SerializeField] private GameObject plantSeed_GO;
    //Materials
    [Header("Materials")]
    [SerializeField] private Material growingMediumWet_M;
    [SerializeField] private Material growingMediumDry_M;
    //State
    [Header("Plant Stats")]
    [SerializeField] private float wateredPercent;
    /// <summary>
    /// Growth fraction, and FixedUpdate also uses it as the uniform plant scale. When it reaches 1
    /// or more, it is clamped to 1 and the plant counts as fully grown.
    /// </summary>
    [SerializeField] private float grownPercent;
    [Header("Plant Grow Settings")]
    [SerializeField] private float growTime;
    [Tooltip("Used to increas rate or slow rate of growth")][SerializeField] private float growTimeMultiplyer;
    [Range(0, 1)] public float growAmmount;
    [Range(0, 1)] public float dryingAmmount;
    //Time to grow next increment
    [Header("Time untill next growth")]
    public float timer;
    //Different states of plant
    [Header("Plant State")]
    public bool isWatered;
    public bool isGrown;

    public bool hasGrowMedium;
    public bool hasSeed;
    public bool hasLightStand;
    public bool hasLight;
    public bool canGrow;


    /// <summary>
    /// Seconds since the last periodic UI refresh. It only advances while canGrow is true.
    /// </summary>
    public float uiUpdate;

    /// <summary>
    /// On a host IsClient is also true, so the host checks against itself as well.
    /// </summary>
    public override void OnNetworkSpawn()
    {
        base.OnNetworkSpawn();
        if (IsClient)
        {
            CheckReSyncRPC(NetworkManager.Singleton.LocalClientId, wateredPercent, grownPercent, growTime, growTimeMultiplyer, timer, hasGrowMedium, hasSeed, hasLightStand, hasLight, canGrow, isWatered, isGrown);
        }
    }
    public void WaterPlant()
    {

        // All three checks run before returning, so every reason that blocks watering gets logged,
        // not just the first.
        bool canWater = true;
        //Cant water when growing medium is wet
        if (wateredPercent > 0.5f)
        {
            //fail message
            Debug.LogWarning("Cant water, growing medium is saturated (" + name + ")");
            canWater = false;
        }
        //Cant water when therse is no growing medium
        if (hasGrowMedium == false)
        {
            //fail message
            Debug.LogWarning("Cant water, plant pot has no grow medium (" + name + ")");
            canWater = false;
        }
        //Cant water when fully grown
        if (isGrown == true)
        {
            //fail message
            Debug.LogWarning("Cant water, plant is fully grown (" + name + ")");
            canWater = false;
        }
        if (canWater == false)
        {
            return;
        }
        isWatered = true;
        //sets plant to fully wet
        wateredPercent = 1f;
        //changes material of medium
        growingMedium_GO.GetComponent<Renderer>().material = growingMediumWet_M;
        if (!ToolInfoUIManager.instance.isHiding)
        {
            SendUIInfo();
        }
    }
    //Reverses watering once the growing medium has dried out
    private void DryPlant()
    {
        Debug.LogWarning("Growing medium is to dry (" + name + ")");
        wateredPercent = 0;
        growingMedium_GO.GetComponent<Renderer>().material = growingMediumDry_M;
        isWatered = false;
        if (!ToolInfoUIManager.instance.isHiding)
        {
            SendUIInfo();
        }


    }
    private void GrowPlant(float ammount)
    {
        if (hasLight == false)
        {
            // Without a grow light, the plant gains half the amount, both in grownPercent and in
            // each scale axis.
            grownPercent += ammount / 2;
            Debug.Log(String.Format("Growing plant by {0} !No Grow Light ({1})", ammount / 2, name));
            plant_GO.transform.localScale = new Vector3(plant_GO.transform.localScale.x + (ammount / 2), plant_GO.transform.localScale.y + (ammount / 2), plant_GO.transform.localScale.z + (ammount / 2));

        }
        else
        {
            grownPercent += ammount;
            Debug.Log(String.Format("Growing plant by {0} ({1})", ammount, name));
            plant_GO.transform.localScale = new Vector3(plant_GO.transform.localScale.x + (ammount), plant_GO.transform.localScale.y + (ammount), plant_GO.transform.localScale.z + (ammount));
        }

        // Drying is applied regardless of the light. The dried-out check happens later, in
        // FixedUpdate.
        wateredPercent -= dryingAmmount;
        if (!ToolInfoUIManager.instance.isHiding)
        {
            SendUIInfo();
        }
    }
    //Reset PLant pot
    private void ResetPlantPot()
    {
        isWatered = false;
        isGrown = false;
        hasGrowMedium = false;
        hasSeed = false;
        canGrow = false;
        growingMedium_GO.SetActive(false);
        plantSeed_GO.SetActive(false);
        plant_GO.transform.localScale = new Vector3(0, 0, 0);
        wateredPercent = 0;
        grownPercent = 0;
        growingMedium_GO.GetComponent<Renderer>().material = growingMediumDry_M;
        if (!ToolInfoUIManager.instance.isHiding)
        {
            SendUIInfo();
        }


    }

    private void FixedUpdate()
    {

        // Drying is caught here, after a growth step or GrowPlant has pushed wateredPercent to
        // zero or below.
        if (wateredPercent <= 0 && isWatered == true)
        {
            DryPlant();
            isWatered = false;
        }
        if (grownPercent >= 1 && isGrown == false)
        {
            grownPercent = 1;
            isGrown = true;
            canGrow = false;
            Debug.Log("Plant is fully grown (" + name + ")");
            // The medium is shown dry, but isWatered and wateredPercent are left as they are.
            growingMedium_GO.GetComponent<Renderer>().material = growingMediumDry_M;
        }
        if (canGrow == true)
        {
            if (timer >= 1 && wateredPercent > 0)
            {
                // Example: with growTime 10 and a light, each step adds 1/300, so 300 wet steps
                // take the plant from 0 to 1. Without a light, it adds 1/600 and takes 600 steps.
                // The scale is then set absolutely from grownPercent.
                grownPercent += (hasLight ? 1 : 0.5f) / (growTime * 30);
                plant_GO.transform.localScale = new Vector3(grownPercent, grownPercent, grownPercent);
                // Starting from 1, this reaches 0 after 1000 growth steps, and the next
                // FixedUpdate then calls DryPlant.
                wateredPercent -= 0.001f;
                if (GetComponent<ControlScript>().canInteract)
                {
                    SendUIInfo();
                }
            }
            else
            {
                // The timer also advances while it is already at 1 or more, if the medium is dry.
                timer += Time.fixedDeltaTime;
            }
        }
        // Refreshes the panel about once per second of fixed time while growing, on top of the
        // per-step refresh above.
        if (uiUpdate >= 1 && canGrow == true)
        {

            if (GetComponent<ControlScript>().canInteract)
            {
                SendUIInfo();
            }
            uiUpdate = 0;
        }
        else
        {
            if (canGrow == true)
            {
                uiUpdate += Time.fixedDeltaTime;
            }

        }


    }


    //Add grow medium GO
    public void AddGrowMedium()
    {
        hasGrowMedium = true;
        growingMedium_GO.SetActive(true);
        if (!ToolInfoUIManager.instance.isHiding)
        {
            SendUIInfo();
        }
    }
    //Add light staind
    public void AddLightStand()
    {
        // There is no precondition here; this stand is what AddGrowLight requires.
        hasLightStand = true;
        LightStand_GO.SetActive(true);
        if (!ToolInfoUIManager.instance.isHiding)
        {
            SendUIInfo();
        }
    }
    //Add Grow Light
    public void AddGrowLight()
    {
        //Fail if theres no light stand
        if (hasLightStand == false)
        {
            Debug.LogWarning("Can't add grow light, no light stand (" + name + ")");
            return;
        }
        hasLight = true;
        growLight_GO.SetActive(true);
        if (!ToolInfoUIManager.instance.isHiding)
        {
            SendUIInfo();
        }

    }
    //Add seed, starts plant grow
    public void AddSeed()
    {
        //Fail if theres no grow medium
        if (hasGrowMedium == false)
        {
            Debug.LogWarning("Can't add seed, no grow medium (" + name + ")");
            return;
        }
        hasSeed = true;
        // Growth starts as soon as a seed is in, but FixedUpdate only adds growth while
        // wateredPercent is above 0.
        canGrow = true;
        plantSeed_GO.SetActive(true);
        if (!ToolInfoUIManager.instance.isHiding)
        {
            SendUIInfo();
        }
    }
    //Harvests the plant once fully grown and resets the pot
    public void HarvistPlant()
    {

        if (isGrown == false)
        {
            Debug.LogWarning("Cant harvest, not fully grown (" + name + ")");
            return;
        }
        Debug.Log("Plant harvested, added to inventory (" + name + ")");
        // ResetPlantPot already refreshes the panel when it is visible, so the panel is refreshed
        // twice in that case.
        ResetPlantPot();
        if (!ToolInfoUIManager.instance.isHiding)
        {
            SendUIInfo();
        }
    }
    [Rpc(SendTo.Server)]
    public void CheckReSyncRPC(ulong clientId, float _wateredPercent, float _grownPercent, float _growTime, float _growTimeMultiplyer, float _timer, bool _hasGrowMedium, bool _hasSeed, bool _hasLightStand, bool _hasLight, bool _canGrow, bool _isWatered, bool _isGrown)
    {
        //Return if networking isnt running
        if (NetworkManager == null || NetworkManager.IsListening == false)
        {
            return;
        }

        if (IsServer == false)
        {
            return;
        }

        float serverTime = NetworkManager.Singleton.ServerTime.TimeAsFloat;
        // The client's _timer is passed in but not compared, so a difference in the timer alone
        // does not trigger a resync.
        if (CheckIfReSync(_wateredPercent, _grownPercent, _growTime, _growTimeMultiplyer, _timer, _hasGrowMedium, _hasSeed, _hasLightStand, _hasLight, _canGrow, _isWatered, _isGrown))
        {
            // The target list limits the reply to the client that asked.
            ClientRpcParams clientRpcParams = new ClientRpcParams
            {
                Send = new ClientRpcSendParams
                {
                    TargetClientIds = new ulong[] { clientId }
                }
            };
            ReSyncWithServerClientRPC(wateredPercent, grownPercent, growTime, growTimeMultiplyer, timer, hasGrowMedium, hasSeed, hasLightStand, hasLight, canGrow, isWatered, isGrown, serverTime, clientRpcParams);
        }
    }
    /// <summary>
    /// Returns true at the first field whose value is not exactly equal. The floats use !=, so any
    /// tiny drift counts as a difference.
    /// </summary>
    private bool CheckIfReSync(float _wateredPercent, float _grownPercent, float _growTime, float _growTimeMultiplyer, float _timer, bool _hasGrowMedium, bool _hasSeed, bool _hasLightStand, bool _hasLight, bool _canGrow, bool _isWatered, bool _isGrown)
    {
        if (_wateredPercent != wateredPercent)
        {
            return true;

        }
        if (_grownPercent != grownPercent)
        {
            return true;
        }
        if (_growTime != growTime)
        {
            return true;
        }
        if (_growTimeMultiplyer != growTimeMultiplyer)
        {
            return true;
        }
        if (_isWatered != isWatered)
        {
            return true;
        }
        if (_isGrown != isGrown)
        {
            return true;
        }
        if (_hasGrowMedium != hasGrowMedium)
        {
            return true;
        }
        if (_hasSeed != hasSeed)
        {
            return true;
        }
        if (_hasLightStand != hasLightStand)
        {
            return true;
        }
        if (_hasLight != hasLight)
        {
            return true;
        }
        if (_canGrow != canGrow)
        {
            return true;
        }

        return false;
    }
    [ClientRpc]
    public void ReSyncWithServerClientRPC(float _wateredPercent, float _grownPercent, float _growTime, float _growTimeMultiplyer, float _timer, bool _hasGrowMedium, bool _hasSeed, bool _hasLightStand, bool _hasLight, bool _canGrow, bool _isWatered, bool _isGrown, float _time, ClientRpcParams clientRpcParams = default)
    {
        if (NetworkManager == null || NetworkManager.IsListening == false)
        {
            return;
        }
        if (NetworkManager.IsClient == false && NetworkManager.IsHost == false)
        {
            return;
        }
        //Set set variables to be the same as it is on server


        grownPercent = _grownPercent;
        plant_GO.transform.localScale = new Vector3(_grownPercent, _grownPercent, _grownPercent);
        growTime = _growTime;
        growTimeMultiplyer = _growTimeMultiplyer;
        // Example: the server sent time 10.0, the local time is 10.2 and _timer is 0.5. Then
        // timeDiff is 0.2 and the timer becomes 0.3.
        float timeDiff = NetworkManager.Singleton.LocalTime.TimeAsFloat - _time;
        timer = _timer - timeDiff;
        Debug.Log(timeDiff);
        // The medium must be added before the seed, because AddSeed refuses a pot without one.
        if (_hasGrowMedium)
        {
            AddGrowMedium();
        }
        if (_hasSeed)
        {
            AddSeed();
        }
        if (_hasLightStand)
        {
            AddLightStand();
        }
        // This must come after AddLightStand, because AddGrowLight refuses to work without a
        // stand.
        if (_hasLight)
        {
            AddGrowLight();
        }
        // Set after AddSeed, which forces canGrow to true, so the server's value wins.
        canGrow = _canGrow;
        //Set water last because once plant isnt watered plant will dry
        if (_isWatered)
        {
            // WaterPlant checks the local wateredPercent and isGrown, which have not been
            // overwritten yet. It also sets wateredPercent to 1, which is why the server value is
            // assigned afterwards.
            WaterPlant();
        }
        //wateredPercent set after isWatered so it actually has the same value instead of the default one
        wateredPercent = _wateredPercent;
        isGrown = _isGrown;
        if (isGrown)
        {
            plant_GO.transform.localScale = new Vector3(1, 1, 1);
        }

        Debug.Log("ReSyncWithServer was called (" + name + ")");
    }

    public void SendUIInfo()
    {
        if (hasGrowMedium == false)
        {
            ToolInfoUIManager.instance.SetAndShowUI("Basic Plant Pot", "Needs: Growing Medium", "Product: No Seed");

        }
        else if (isWatered == false && isGrown == false && grownPercent > 0 && hasSeed)
        {
            ToolInfoUIManager.instance.SetAndShowUI("Basic Plant Pot", "Needs: Water", String.Format("Product: Space Weed, {0}% Grown", MathF.Round(grownPercent * 100)));
        }
        else if (isWatered == false && isGrown == false)
        {
            ToolInfoUIManager.instance.SetAndShowUI("Basic Plant Pot", "Needs: Water", "Product: No Seed");

        }
        else if (hasSeed == false)
        {
            ToolInfoUIManager.instance.SetAndShowUI("Basic Plant Pot", "Needs: A Seed", "Product: No Seed");
        }
        else if (canGrow == true && hasLight == false)
        {
            ToolInfoUIManager.instance.SetAndShowUI("Basic Plant Pot", "Growing at half rate, no grow light", String.Format("Product: Space Weed, {0}% Grown", MathF.Round(grownPercent * 100)));
        }
        else if (canGrow == true && hasLight == true)
        {

            ToolInfoUIManager.instance.SetAndShowUI("Basic Plant Pot", "Growing at full rate", String.Format("Product: Space Weed, {0}% Grown", MathF.Round(grownPercent * 100)));
        }
        else if (isGrown == true)
        {
            ToolInfoUIManager.instance.SetAndShowUI("Basic Plant Pot", "Plant is fully grown, use clippers to harvest", "Product: Space Weed");
        }
    }


}
