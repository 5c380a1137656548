using UnityEngine;

/// <summary>
/// One trade offer: the item and count the player gives, the item and count the NPC gives, and its
/// trade value.
/// </summary>
[System.Serializable]
public class TradeRecipe
{
	public int playerItemID;
	public int playerItemNum;
	public int NPCItemID;
	public int NPCItemNum;
	public float tradeValue;
}
