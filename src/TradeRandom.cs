/*
 * Builds an NPC's list of trade offers. Unless noRandom is set, Start makes one random recipe, or
 * 3 to 5 attempts for a traveller, then gives every recipe a tradeValue. Item ids fall into three
 * bands: weapons from 0, food from 200 and parts from 400. getRandomItemID produces these ids and
 * getItemValue maps them back into the GameController tables. SetRandomTrade relies on
 * gameController, which Start sets.
 */
using UnityEngine;
using System.Collections.Generic;

public class TradeRandom : MonoBehaviour {

	public bool noRandom;
	public bool isTraveller;
	public int nowShowRecipeID;
	public List<TradeRecipe> tradeRecipes;

	private GameController gameController;

	private int totalItemNum;
	public int leftGambleTime;

	// Use this for initialization
	void Start () {
		gameController = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController> ();
		if (!noRandom) {
			if (!isTraveller) {
				SetRandomTrade ();		
			} else {
				// The integer Random.Range excludes its maximum, so this yields 3, 4 or 5
				// attempts.
				int attempts = Random.Range (3, 6);
				for (int i = 0; i < attempts; i++) {
					SetRandomTrade ();		
				}
			}
		}
		if (tradeRecipes.Count > 0) {
			for (int i = 0; i < tradeRecipes.Count; i++) {
				// Worth of the NPC's goods over the worth of the player's goods. For example, an
				// NPC item of value 50 ×2 against a player item of value 40 ×1 gives 100/40.
				tradeRecipes [i].tradeValue = getItemValue (tradeRecipes [i].NPCItemID) * tradeRecipes [i].NPCItemNum / (getItemValue (tradeRecipes [i].playerItemID) * tradeRecipes [i].playerItemNum);
			}
		}
	}

	public void SetRandomTrade () {
		// Recomputed on each call because getRandomItemID draws from this total.
		totalItemNum = gameController.weaponDate.Length + gameController.foodDate.Length + gameController.partDate.Length;
		TradeRecipe tmpTradeRecipe = new TradeRecipe ();
		int whileLoopCount = 500;

		tmpTradeRecipe.playerItemID = getRandomItemID ();
		// The value cap grows with coveredDistance; at 500 it is 60. After 500 retries the last
		// draw is kept even if it is over the cap.
		while (getItemValue(tmpTradeRecipe.playerItemID) > (30f + 0.06f * gameController.coveredDistance) && whileLoopCount > 0) {
			tmpTradeRecipe.playerItemID = getRandomItemID ();
			whileLoopCount--;
		}

		// The quantity shrinks for dear items: at 200 or more it is 1, at 60 or more it is 1–2,
		// otherwise 1–3.
		if (getItemValue (tmpTradeRecipe.playerItemID) >= 200f) {
			tmpTradeRecipe.playerItemNum = 1;
		} else if (getItemValue (tmpTradeRecipe.playerItemID) >= 60f) {			
			tmpTradeRecipe.playerItemNum = Random.Range (1, 3);
		} else {
			tmpTradeRecipe.playerItemNum = Random.Range (1, 4);
		}

		whileLoopCount = 500;

		tmpTradeRecipe.NPCItemID = getRandomItemID ();
        // Rejects an NPC item equal to the player's item, or one worth more than 1.5 times the
        // player's whole stake.
        while ((tmpTradeRecipe.NPCItemID == tmpTradeRecipe.playerItemID || (getItemValue(tmpTradeRecipe.NPCItemID) / (tmpTradeRecipe.playerItemNum * getItemValue(tmpTradeRecipe.playerItemID)) > 1.5f)) && whileLoopCount > 0) {
			tmpTradeRecipe.NPCItemID = getRandomItemID ();
			whileLoopCount--;
		}

		// If the retries ran out on a rejected item, NPCItemNum 0 marks the recipe so it is not
		// added.
		if (tmpTradeRecipe.NPCItemID == tmpTradeRecipe.playerItemID || (getItemValue(tmpTradeRecipe.NPCItemID) / (tmpTradeRecipe.playerItemNum * getItemValue(tmpTradeRecipe.playerItemID)) > 1.5f))
        {
			tmpTradeRecipe.NPCItemNum = 0;
		} else {
			// For the given starting job, the value factor range moves up from 0.7–1.3 to
			// 0.85–1.45.
			float valueFactor = (gameController.startJob != "销售员")? Random.Range (0.7f, 1.3f) : Random.Range (0.85f, 1.45f);
			// Example: player value 40 ×2, factor 1.0 and NPC value 25 give 3.2, truncated to 3.
			// Adding -1..1 gives 2–4, which is then clamped to 1..99.
			tmpTradeRecipe.NPCItemNum = Mathf.Clamp((int)(getItemValue (tmpTradeRecipe.playerItemID)*tmpTradeRecipe.playerItemNum*valueFactor/getItemValue(tmpTradeRecipe.NPCItemID))+Random.Range(-1,2),1,99);
		}
		if (tmpTradeRecipe.NPCItemNum != 0) {
			tradeRecipes.Add (tmpTradeRecipe);
		}
	}

	private int getRandomItemID () {
		// Example with 10 weapons and 20 foods: a draw of 12 becomes food id 202, and a draw of 35
		// becomes part id 405.
		int tmpID = Random.Range (0, totalItemNum);
		if (tmpID < gameController.weaponDate.Length) {
			return tmpID;
		} else if (tmpID < (gameController.weaponDate.Length + gameController.foodDate.Length)) {
			int newTmpID = 200 + tmpID - gameController.weaponDate.Length;
			// While the PlayerPrefs flag is "true", food ids 277–283 are redrawn from the whole
			// food band.
			while (PlayerPrefs.GetString ("NotAutumnVersion") == "true" && newTmpID >= 277 && newTmpID <= 283) {
				newTmpID = 200 + Random.Range (0, gameController.foodDate.Length);				
			}
			return newTmpID;
		} else {
			return 400 + tmpID - gameController.weaponDate.Length - gameController.foodDate.Length;           
		}
	}

	/// <summary>
	/// Inverse of the banding in getRandomItemID.
	/// </summary>
	private float getItemValue (int itemID) {
		if (itemID < 200) {
			return gameController.weaponDate [itemID].value;
		} else if (itemID < 400) {
			return gameController.foodDate [itemID - 200].value;			
		} else {
			return gameController.partDate [itemID - 400].value;						
		}
	}
}
