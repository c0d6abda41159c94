/*
 * Runs one plant pot locally. Public actions (add medium, stand, light or seed; water; harvest)
 * set flags and show child objects, and FixedUpdate turns those flags into growth over time. A
 * countdown timer paces growth in steps. Each step raises grownPercent and the plant's scale by
 * growAmmount, halved without a grow light, and dries the medium by dryingAmmount. FixedUpdate
 * also reacts when water runs out or growth reaches 1, and a harvest is accepted only after that
 * point.
 */
using System;
using UnityEngine;
public class BasicPot : MonoBehaviour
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
    private void Start()
    {
        // The first growth step waits about growTime plus growTimeMultiplyer seconds; for example,
        // growTime 5 and growTimeMultiplyer 1 give a timer just over 6.
        timer = Time.deltaTime + growTime + growTimeMultiplyer;
    }
    public void WaterPlant()
    {

        // All three checks run so that every reason is logged before refusing; watering is allowed
        // again once wateredPercent falls to 0.5 or below.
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
    }
    //Reverses watering once the growing medium has dried out
    private void DryPlant()
    {
        Debug.LogWarning("Growing medium is to dry (" + name + ")");
        // Repeated drying steps can push wateredPercent below zero, so it is set back to 0 here;
        // the caller in FixedUpdate clears isWatered.
        wateredPercent = 0;
        growingMedium_GO.GetComponent<Renderer>().material = growingMediumDry_M;

    }
    //Called in FixedUpdate while the plant can grow
    private void GrowPlant(float ammount)
    {
        if (hasLight == false)
        {
            // Without a grow light each step adds half, so growAmmount 0.1 adds 0.05 to
            // grownPercent and to each scale axis, and 20 steps instead of 10 reach full growth.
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

        // Each step dries the medium; with dryingAmmount 0.25 a full watering lasts four steps,
        // after which FixedUpdate calls DryPlant.
        wateredPercent -= dryingAmmount;
    }
    //Reset PLant pot
    private void ResetPlantPot()
    {
        // hasLightStand and hasLight are not cleared, so the stand and light stay for the next
        // planting, while the plant scale returns to zero.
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


    }

    private void FixedUpdate()
    {

        // Runs once when the medium runs dry; clearing isWatered stops it repeating.
        if (wateredPercent <= 0 && isWatered == true)
        {
            DryPlant();
            isWatered = false;
        }
        // Clamps any overshoot (for example, 0.95 + 0.1 becomes 1) and stops further growth steps
        // by clearing canGrow.
        if (grownPercent >= 1 && isGrown == false)
        {
            grownPercent = 1;
            isGrown = true;
            canGrow = false;
            Debug.Log("Plant is fully grown (" + name + ")");
            growingMedium_GO.GetComponent<Renderer>().material = growingMediumDry_M;
        }
        // When the countdown reaches the last step, the plant grows and the timer restarts.
        // Otherwise it counts down only while the medium has water and the plant is below full, so
        // a dry pot pauses the countdown. Inside FixedUpdate, Time.deltaTime returns the fixed
        // step.
        if (timer <= Time.deltaTime && canGrow == true)
        {
            GrowPlant(growAmmount);
            timer = Time.deltaTime + growTime + growTimeMultiplyer;
        }
        else
        {
            if (wateredPercent > 0 && grownPercent < 1)
            {
                timer -= Time.deltaTime;
            }

        }

    }


    //Add grow medium GO
    public void AddGrowMedium()
    {
        hasGrowMedium = true;
        growingMedium_GO.SetActive(true);

    }
    //Add light staind
    public void AddLightStand()
    {
        hasLightStand = true;
        LightStand_GO.SetActive(true);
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
        // canGrow is set only here and is cleared only by full growth or a reset.
        canGrow = true;
        plantSeed_GO.SetActive(true);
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
        ResetPlantPot();
    }


}
