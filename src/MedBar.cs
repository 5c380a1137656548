using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The fight's medicine bar: it holds the chosen medicine, a food item that restores hp, by its
/// item ID; -1 when none is chosen.
/// </summary>
public class MedBar : MonoBehaviour
{
	public int nowMedID = -1;

	/// <summary>
	/// The bar's left arrow: chooses the previous medicine the player carries (by item ID, wrapping
	/// round to the last one), or -1 when the player carries none.
	/// </summary>
	public void LeftClicked()
	{
		List<int> medIDs = CarriedMedIDs();
		if (medIDs.Count == 0)
		{
			nowMedID = -1;
			return;
		}
		int index = medIDs.IndexOf(nowMedID);
		index = index <= 0 ? medIDs.Count - 1 : index - 1;
		nowMedID = medIDs[index];
	}

	List<int> CarriedMedIDs()
	{
		List<int> medIDs = new List<int>();
		GameObject controllerObject = GameObject.FindGameObjectWithTag("GameController");
		GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
		if (controllerObject == null || playerObject == null)
		{
			return medIDs;
		}
		GameController gameController = controllerObject.GetComponent<GameController>();
		Player player = playerObject.GetComponent<Player>();
		if (gameController == null || player == null || player.inventoryItem == null || gameController.foodDate == null)
		{
			return medIDs;
		}
		foreach (InventoryItem item in player.inventoryItem)
		{
			int foodIndex = item.itemID - 200;
			// Foods are the item IDs 200-399; a medicine is one that restores hp.
			if (foodIndex >= 0 && foodIndex < 200 && foodIndex < gameController.foodDate.Length
				&& gameController.foodDate[foodIndex].gainHp > 0 && !medIDs.Contains(item.itemID))
			{
				medIDs.Add(item.itemID);
			}
		}
		medIDs.Sort();
		return medIDs;
	}
}
