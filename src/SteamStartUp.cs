using Steamworks;
using UnityEngine;

public class SteamStartUp : MonoBehaviour
{
	public SteamLobbyManager lobbyManager;

    // Start is called before the first frame update
    void Start()
    {
        try
        {
			// With Facepunch Steamworks, use SteamClient.Init(uint appId)
            SteamClient.Init(480, true);
        }
        catch (System.Exception e)
        {
            Debug.LogError(string.Format("Steam did not start up correctly, Exception: {0} ({1})", e, gameObject.name));
        }
        
        if (SteamClient.IsLoggedOn)
        {
            Debug.Log("Steam has logged in (" + gameObject.name + ")");
        }
        else
        {
            return;
        }
        lobbyManager.enabled = true;
    }
}
