using TMPro;
using UnityEngine;

public class SteamMemberCard : MonoBehaviour
{
    [SerializeField] TMP_Text plaverNameTXT;                    // Text to display this player's name
    public string playerName;


    private void Start()
    {
        plaverNameTXT.text = playerName;
    }
}
