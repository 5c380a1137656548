/*
 * Serializable data for one crafting recipe, so Unity can edit it in the Inspector. toolsNeeded
 * starts with four slots.
 */
using UnityEngine;

[System.Serializable]
public class CraftRecipe {
    public int[] toolsNeeded = new int[4];
    public int itemCraftedID;
    public int itemCraftedNum;
    public int[] itemUsedID;
    public float costTime;
    public AudioClip craftSound;
    public bool isMoonCake; //是否是月饼
    public int MoonCakeID;
}
