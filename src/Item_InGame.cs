/*
 * Links a world object to the Item data that ray checks and pick-up read.
 */
using UnityEngine;

public class Item_InGame : MonoBehaviour
{
    public Item item;
}
