/*
 * Runs a drive-through queue on the host, one customer at a time: spawn a car at the entrance,
 * glide it to the window, show a random order, wait until someone presses G, then glide it to the
 * exit, destroy it and spawn the next. CurrentNode (0 approaching, 1 at the window, 2 leaving),
 * OrderReceived and MoveAmount hold the shared state. The host changes them and mirrors them to
 * clients through NotServer RPCs, which leave out the host, so the host also sets its own copy.
 * Clients send order completion to the server through an RPC.
 */
using UnityEngine;
using Unity.Netcode;

public class DriveThruManager : NetworkBehaviour
{

    [SerializeField] private GameObject OrdersText;

    [SerializeField] private NetworkObject SpaceCarWithCustomerPrefab;
    [SerializeField] private GameObject EntranceNode;
    [SerializeField] private GameObject MiddleNode;
    [SerializeField] private GameObject ExitNode;



    /// <summary>
    /// Fraction passed to Lerp. It is reset to 0 at each stage change and rises by 0.01 per second
    /// on the host, after a clamp to the range 0 to 1.
    /// </summary>
    float MoveAmount = 0;

    /// <summary>
    /// Called by the host only when no customer exists. It resets the stage, places the prefab at
    /// the entrance and spawns it over the network.
    /// </summary>
    void NextCustomer()
    {
        CurrentNode = 0;
        UpdateCurrentNodeRpc(CurrentNode);
        CurrentCustomer = Instantiate(SpaceCarWithCustomerPrefab);
        CurrentCustomer.transform.position = EntranceNode.transform.position;
        CurrentCustomer.Spawn(false);
    }

    [Rpc(SendTo.NotServer)]
    void OrderReceivedSetRpc(bool Value)
    {
        OrderReceived = Value; 
    }


    private string[] ConversationStarters = new string[] { "Hi ill have the uh ", "Give me some ", "Im ordering the ", "Get me ", "Ill take the ", "Oi dickhead get me " , "HMMMMM ill take " };
    private string[] PotentialOrders = new string[] { "Fries", "Cheeseburger", "Packet of spaceweed", "Milkshake", "Rocket fuel", "Giga Shake" };
    private string[] OnRecievedSay = new string[] { "Thanks", "Cheers Bossman", "Ok", "Good shit", " ... ", "Nice", "Yum", "Tasty" };

    void RequestOrder()
    {
        // Clearing the flag first keeps the car waiting at the window until G is pressed.
        OrderReceived = false;
        OrderReceivedSetRpc(OrderReceived); 
        string str = "";
        str = str + ConversationStarters[Random.Range(0, ConversationStarters.Length)];

        // The integer Range excludes its upper bound, so 1 to 4 items. Three items give starter +
        // A + " And a " + B + " And a " + C.
        int NumberOfOrders = Random.Range(1, 5);
        for (int i = 0; i < NumberOfOrders; i++)
        {
            if (i>0) str += " And a "; 
            str = str + PotentialOrders[Random.Range(0, PotentialOrders.Length)];
        }

        print(str);
        // The host sets its own text here because the NotServer RPC below does not reach the host.
        SetOrdersText(str);
        ShowMessageRpc(str); 
    }

    void SetOrdersText(string text)
    {
        OrdersText.GetComponent<TMPro.TMP_Text>().text = text;  
    }

    [Rpc(SendTo.NotServer)]
    void DestroyCurrentCustomerRpc()
    {
        Destroy(CurrentCustomer);
    }

    [Rpc(SendTo.NotServer)]
    void UpdateCurrentNodeRpc(int Num)
    {
        CurrentNode = Num;
        MoveAmount = 0; 
    }

    [Rpc(SendTo.NotServer)]
    void ShowMessageRpc(string Message)
    {
        print(Message);
        SetOrdersText(Message); 
    }

    /// <summary>
    /// Runs on the server. Setting OrderReceived lets the stage-1 branch of Update move the car to
    /// the exit, and the zeroed MoveAmount starts that glide slowly.
    /// </summary>
    void CompleteOrder()
    {
        MoveAmount = 0;
        OrderReceived = true;
        OrderReceivedSetRpc(OrderReceived);

        string str = "";
        str = str + OnRecievedSay[Random.Range(0, OnRecievedSay.Length)];
        print(str);
        SetOrdersText(str);
        ShowMessageRpc(str);  
    }

    [Rpc(SendTo.Server)]
    void TellServerOrderCompletedRpc()
    {
        CompleteOrder();
    }






    NetworkObject CurrentCustomer;

    // Start is called before the first frame update
    void Start()
    {

    }

    int CurrentNode = 0;
    bool OrderReceived;

    // Update is called once per frame
    void Update()
    {
        // The host completes the order directly. A client asks the server and also updates its
        // local flag and fraction.
        if (Input.GetKeyDown(KeyCode.G))
        {
            if (Unity.Netcode.NetworkManager.Singleton.IsHost)
            {
                CompleteOrder();
            }
            else
            {
                TellServerOrderCompletedRpc();
                OrderReceived = true;
                MoveAmount = 0;
            }
        }
        if (IsHost)
        {
            // Clamp, then step. After one second MoveAmount is about 0.01, so each frame closes 1%
            // of the remaining gap.
            if (MoveAmount <= 0) MoveAmount = 0;
            if (MoveAmount >= 1) MoveAmount = 1;

            MoveAmount += Time.deltaTime * 0.01f;
            if (CurrentCustomer != null)
            {

                if (CurrentNode == 0)
                {
                    // Lerping from the current position covers MoveAmount of the remaining
                    // distance each frame, so the car slows near the target. Arrival counts within
                    // 3 units.
                    CurrentCustomer.transform.position = Vector3.Lerp(CurrentCustomer.transform.position, MiddleNode.transform.position, MoveAmount);

                    if ((CurrentCustomer.transform.position - MiddleNode.transform.position).magnitude <= 3)
                    {
                        CurrentNode = 1;
                        MoveAmount = 0;
                        RequestOrder();
                    }
                }

                if (OrderReceived)
                {
                    if (CurrentNode == 1)
                    {
                        CurrentCustomer.transform.position = Vector3.Lerp(CurrentCustomer.transform.position, ExitNode.transform.position, MoveAmount);

                        if ((CurrentCustomer.transform.position - ExitNode.transform.position).magnitude <= 3)
                        {
                            CurrentNode = 2;
                            UpdateCurrentNodeRpc(CurrentNode);
                            MoveAmount = 0;

                        }
                    }

                    // With return, the rest of Update is skipped for this frame. On a later frame
                    // the destroyed reference compares equal to null, which leads to NextCustomer.
                    if (CurrentNode == 2)
                    {
                        Destroy(CurrentCustomer.gameObject);
                        DestroyCurrentCustomerRpc(); 
                        return;
                    }


                }

            }
            else
            {
                NextCustomer();
            }
        }
    }

}
