/*
 * Runs a networked drying rack for a stack of product. AddProduct shows the sticks and starts a
 * timer, and FixedUpdate then raises the quality step once per interval up to maxQualitySteps.
 * After that it marks the product dry and lowers the step again until, at zero, TakeProduct
 * empties the rack. On spawn, a client asks the server to resend this state if its hasProduct flag
 * differs.
 */
using System.Collections.Generic;
using Unity.Netcode;
using UnityEngine;

public class BasicDryingRack : NetworkBehaviour
{
    [SerializeField] List<GameObject> spaceWeedSticks;

    public int ammountOnRack;

    [SerializeField] int maxQualitySteps;                 //the total ammount of qualites the weed can be
    [SerializeField] int currentQualityStep;              //the current quality of the weed 1 being normal 6 being dry
    [SerializeField] float timeToNextQualityImprovment;   //the ammount of times it takes to reach the next quality state 
    [SerializeField] float timer;

    public bool hasProduct;
    public bool isFullyDry;


    public override void OnNetworkSpawn()
    {
        base.OnNetworkSpawn();
        if(IsClient) 
        {
            // The client sends its own flag so the server replies only when the two disagree.
            CheckReSyncServerRPC(hasProduct, NetworkManager.Singleton.LocalClientId);
        }
    }

    public void AddProduct(int ammount)
    {
        ammountOnRack = ammount;

        if(ammountOnRack > 0)
        {
            // The timer starts just past the threshold, so the first FixedUpdate raises the step
            // at once rather than after a full interval.
            timer = Time.fixedDeltaTime + timeToNextQualityImprovment;
            currentQualityStep = 0;
            isFullyDry = false;
        }
        else { return; }
        // Only as many sticks as exist are shown; for example, 10 units with 4 sticks shows 4.
        int visibleSticks = Mathf.Min(ammount, spaceWeedSticks.Count);
        for (int i = 0; i < visibleSticks; i++) 
        {
            spaceWeedSticks[i].SetActive(true);
        }

        hasProduct = true;
    }

    private void FixedUpdate() 
    {
            // Drying phase: each time the timer reaches the interval, the step rises and the timer
            // restarts. Otherwise time builds up until the step hits the maximum.
            if(timer >= timeToNextQualityImprovment && currentQualityStep < maxQualitySteps && !isFullyDry && hasProduct)
            {
                currentQualityStep++;
                timer = 0;
            }
            else if(currentQualityStep < maxQualitySteps && currentQualityStep != -1 && !isFullyDry && hasProduct)
            {
                timer += Time.fixedDeltaTime;
            }

            // Once dry, the same timer lowers the step; reaching 0 hides the sticks and clears the
            // rack.
            if(timer >= timeToNextQualityImprovment && isFullyDry && hasProduct)
            {
                currentQualityStep--;
                timer = 0;

                if (currentQualityStep == 0)
                {
                    TakeProduct();
                    ammountOnRack = 0;
                    isFullyDry = false;
                }
            }
            else if(isFullyDry && currentQualityStep != 0 && hasProduct)
            { 
                timer += Time.fixedDeltaTime;
            }

            // The flag is set after both phases, so the step only starts to fall on the next tick.
            if(currentQualityStep == maxQualitySteps && hasProduct)
            {
                isFullyDry = true;
            }
    }
    public int TakeProduct() 
    {
        // Hides the same count AddProduct showed, since ammountOnRack still holds that amount.
        int visibleSticks = Mathf.Min(ammountOnRack, spaceWeedSticks.Count);
        for(int i = 0; i < visibleSticks; i++) 
        {
            spaceWeedSticks[i].SetActive(false);
        }

        hasProduct = false;

        return ammountOnRack;
    }


    [Rpc(SendTo.Server)]
    public void CheckReSyncServerRPC(bool _hasProduct, ulong clientId) 
    {
        if (_hasProduct == hasProduct) return;

        // The reply is addressed only to the client that asked.
        ClientRpcParams rpcParams = new ClientRpcParams
        {
            Send = new ClientRpcSendParams
            {
                TargetClientIds = new ulong[] { clientId },
            }
        };

        ReSyncWithServerClientRPC(currentQualityStep, timer, NetworkManager.Singleton.ServerTime.TimeAsFloat, ammountOnRack, hasProduct, isFullyDry, rpcParams);
    }

    [ClientRpc]
    public void ReSyncWithServerClientRPC(int _currentQuality, float _timer, float _serverTime, int _ammountOnRack, bool _hasProduct, bool _isFullyDry, ClientRpcParams clientRpcParams = default) 
    {
        if (_hasProduct) { AddProduct(_ammountOnRack); } else { TakeProduct(); }   //shows or hides the sticks, then the server's values are set below
        currentQualityStep = _currentQuality;

        // The gap between local time and the server time stamped at sending is taken off the
        // server's timer.
        float netDelay = NetworkManager.Singleton.LocalTime.TimeAsFloat - _serverTime;

        timer = _timer - netDelay;
        // These values overwrite the step, timer and dry flag that AddProduct just reset.
        ammountOnRack = _ammountOnRack;
        isFullyDry = _isFullyDry;
    }

}
