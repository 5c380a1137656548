/*
 * Holds a recipe list entry's index into craftRecipes; it stays -1 until assigned.
 */
using UnityEngine;

public class CraftItemUI : MonoBehaviour
{
	private GameObject craftMenu;
	public int craftReceiptID = -1;
}
