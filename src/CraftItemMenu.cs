/*
 * Drives the crafting panel: at Start it builds one list entry per recipe, and each frame it
 * hides, tints or shows those entries from tool levels and item counts. It also fills the detail
 * slots for the recipe held in nowShowRecipeID. StartCraft consumes the ingredients and hands a
 * timed task to the GameController that names FinishCraft, which grants the output, experience and
 * achievement flags. The detail slots carry item IDs in their GameObject names: Update writes
 * them, and StartCraft and FinishCraft parse them back, so Update must have run for the current
 * selection before crafting.
 */
using UnityEngine;
using System.Collections.Generic;

public class CraftItemMenu : MonoBehaviour
{
	/// <summary>
	/// Recipe table; its indices are the values stored in nowShowRecipeID and in each list entry's
	/// craftReceiptID.
	/// </summary>
	public CraftRecipe[] craftRecipes;
	/// <summary>
	/// -1 means no recipe is selected; otherwise this is an index into craftRecipes.
	/// </summary>
	public int nowShowRecipeID;
	/// <summary>
	/// Output slot whose name Update sets to the crafted item ID.
	/// </summary>
	public GameObject craftOut;
	/// <summary>
	/// Ingredient slots, one per itemUsedID position; while slot i is shown, its name holds that
	/// ingredient's ID.
	/// </summary>
	public GameObject[] craftItem;
	public GameObject craftButton;

	private Player player;
	private GameController gameController;

	/// <summary>
	/// Recomputed every Update; true only when a recipe is selected and every item and tool level
	/// it needs is present.
	/// </summary>
	private bool canCrafted;

	/// <summary>
	/// Child named CraftOut, found in Awake; FinishCraft spawns the output at its position.
	/// </summary>
	private GameObject craftOutItem;

	//搜索菜单
	public GameObject[] recipeLists;
	public GameObject recipeItemPrefab;

	public AudioClip foodCraftBaseSound;
	public AudioClip partCraftBaseSound;

	public Color disableColor;

	public UIScrollBar craftScrollBar;
	
	// Use this for initialization
	void Awake ()
	{
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		craftOutItem = transform.FindChild("CraftOut").gameObject;
	}

	void SetShowRecipeID(int showID)
	{
		nowShowRecipeID = showID;
	}
	
	/// <summary>
	/// Selects the first recipe that crafts itemID and passes ToolMatchRequire; with no match the
	/// current selection is left as it was.
	/// </summary>
	void FindAndShowRecipe(int itemID)
	{
		for(int i = 0;i < craftRecipes.Length;i++)
		{
			if(craftRecipes[i].itemCraftedID == itemID && ToolMatchRequire(i))
			{
				SetShowRecipeID(i);
				return;
			}
		}
	}

	/// <summary>
	/// Uses the same test as FindAndShowRecipe and reports whether any usable recipe exists,
	/// without changing the selection.
	/// </summary>
	public bool HaveRecipe(int itemID)
	{
		for(int i = 0;i < craftRecipes.Length;i++)
		{
			if(craftRecipes[i].itemCraftedID == itemID && ToolMatchRequire(i)) 
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Clears the selection and hides all slots so the panel reopens empty.
	/// </summary>
	void OnDisable()
	{
		nowShowRecipeID = -1;
		craftOut.SetActive(false);
		for(int i = 0;i < craftItem.Length;i++)
		{
			craftItem[i].SetActive(false);
		}
	}

	public void StartCraft()
	{
		// Acts only with a selection and with canCrafted as last computed by Update.
		if(nowShowRecipeID != -1 && canCrafted)
		{
			// Restores normal time; FinishCraft sets it back to 0.1.
			Time.timeScale = 1;
			for(int i = 0;i < craftItem.Length;i++)
			{
				// Reads itemUsedID by the slot count, so each recipe's itemUsedID needs at least
				// craftItem.Length entries.
				if(craftRecipes[nowShowRecipeID].itemUsedID[i] != -1)
				{
					// Discards the ingredient whose ID Update wrote into the slot name; a repeated
					// ingredient is discarded once per slot.
					player.DiscardItem(int.Parse(craftItem[i].name),false);
					// Using item 200 or 202 gives one item 400 back, unless the recipe itself
					// crafts item 200.
					if(craftRecipes[nowShowRecipeID].itemUsedID[i] == 200 || craftRecipes[nowShowRecipeID].itemUsedID[i] == 202)
					{
						if(craftRecipes[nowShowRecipeID].itemCraftedID != 200)
						{
							player.GetItem(400,1);
						}
					}
				}
			}
			
			// Hands a timed task to the GameController with FinishCraft named as the callback,
			// passing the crafted ID parsed from craftOut's name.
			gameController.StartDoingStuff("制造",craftRecipes[nowShowRecipeID].costTime,"FinishCraft",int.Parse(craftOut.name));
			if(craftRecipes[nowShowRecipeID].craftSound != null)
			{
  				NGUITools.PlaySound(craftRecipes[nowShowRecipeID].craftSound);
			}
			else
			{
				// Without a recipe sound, crafted IDs 200 to 399 use the food sound and all others
				// use the part sound.
				if(craftRecipes[nowShowRecipeID].itemCraftedID < 400 && craftRecipes[nowShowRecipeID].itemCraftedID >= 200)
				{
					NGUITools.PlaySound(foodCraftBaseSound);
				}
				else
				{
					NGUITools.PlaySound(partCraftBaseSound);
				}
			}
		}
	}


	/// <summary>
	/// Maps an item ID to its value by range: below 200 from weaponDate, 200 to 399 from foodDate,
	/// otherwise partDate; for example, 250 reads foodDate[50].
	/// </summary>
	float getItemValue(int itemID)
	{
		if(itemID < 200)
		{
			return gameController.weaponDate[itemID].value;
		}
		else if(itemID < 400)
		{
			return gameController.foodDate[itemID - 200].value;
		}
		return gameController.partDate[itemID - 400].value;
	}
	
	public void FinishCraft()
	{
		// Slows time to 0.1 once the task ends, undoing the 1 set in StartCraft.
		Time.timeScale = 0.1f;
		// The quantity comes from the Num label when it is shown, otherwise 1.
		player.GetItem(int.Parse(craftOut.name),craftOut.transform.FindChild("Num").gameObject.activeInHierarchy ? int.Parse(craftOut.transform.FindChild("Num").GetComponent<UILabel>().text) : 1,craftOutItem.transform.position);
		// Increments the craft counter, starting from 0 when the key is absent.
		PlayerPrefs.SetInt("ach_CraftTime",(PlayerPrefs.HasKey("ach_CraftTime") ? PlayerPrefs.GetInt("ach_CraftTime") : 0) + 1);
		List<int> animalList = new List<int>{203,208,238,239,240,264};
		// Experience and the state change depend on startJob, and at most one branch applies. For
		// "学徒", an item of value 130 gives 1 + (int)(130 / 60) = 3 experience.
		if(gameController.startJob == "学徒")
		{
			player.GetExp(1 + (int)(getItemValue(int.Parse(craftOut.name)) / 60));
		}
		else if(gameController.startJob == "兽医" && animalList.Contains(int.Parse(craftOut.name)))
		{
			// Only outputs in animalList count here; an item of value 45 gives 1 + 3 = 4
			// experience and ChangeState(1, 6).
			player.GetExp(1 + (int)(getItemValue(int.Parse(craftOut.name)) / 15));
			player.GetComponent<Player>().ChangeState(1,3 + (int)(getItemValue(int.Parse(craftOut.name)) / 15));
		}
		else if(gameController.startJob == "机修工" && int.Parse(craftOut.name) >= 400 && int.Parse(craftOut.name) < 600)
		{
			// Applies to crafted IDs 400 to 599 only, with divisor 40.
			player.GetExp(1 + (int)(getItemValue(int.Parse(craftOut.name)) / 40));
			player.GetComponent<Player>().ChangeState(1,3 + (int)(getItemValue(int.Parse(craftOut.name)) / 40));
		}
		else if(gameController.startJob == "厨师" && int.Parse(craftOut.name) >= 200 && int.Parse(craftOut.name) < 400 && !animalList.Contains(int.Parse(craftOut.name)))
		{
			// Applies to crafted IDs 200 to 399 that are not in animalList, with divisor 25.
			player.GetExp(1 + (int)(getItemValue(int.Parse(craftOut.name)) / 25));
			player.GetComponent<Player>().ChangeState(1,3 + (int)(getItemValue(int.Parse(craftOut.name)) / 25));
		}
		

		// Sets a PlayerPrefs achievement flag to 1 for the listed output IDs; any other ID sets
		// nothing.
		switch(int.Parse(craftOut.name))
		{
		case 612:
			PlayerPrefs.SetInt("ach_MaxToolLevel0",1);
			break;
		case 613:
			PlayerPrefs.SetInt("ach_MaxToolLevel1",1);
			break;
		case 614:
			PlayerPrefs.SetInt("ach_MaxToolLevel2",1);
			break;
		case 615:
			PlayerPrefs.SetInt("ach_MaxToolLevel3",1);
			break;
		case 20:
			PlayerPrefs.SetInt("ach_MaxLevelArmor",1);
			break;
		case 19:
			PlayerPrefs.SetInt("ach_MaxLevelHead",1);
			break;
		case 25:
			PlayerPrefs.SetInt("ach_MaxLevelFoot",1);
			break;
		case 48:
		case 49:
		case 50:
		case 51:
		case 52:
		case 53:
		case 54:
		case 55:
		case 56:
		case 57:
			PlayerPrefs.SetInt("ach_MaxLevelWeapon",1);
			break;
		}

		// Drops the selection when the recipe no longer passes the tool check, for example when
		// the player's level in a 600-and-up recipe's tool slot no longer equals what it requires.
		if(!ToolMatchRequire(nowShowRecipeID))
		{
			nowShowRecipeID = -1;
		}

		// For IDs 600 and up, passes the tool slot (id - 600) % 4, so 614 logs 2.
		if(int.Parse(craftOut.name) >= 600)
		{
			gameController.GALog7((int.Parse(craftOut.name) - 600) % 4);
		}
	}

	/// <summary>
	/// Below 600, each of the four tool levels must be at least the required one; from 600 on, only
	/// slot (id - 600) % 4 is compared, and it must match exactly. Example: 613 uses slot 1 and
	/// passes only when the player's level there equals toolsNeeded[1], failing when it is higher
	/// or lower.
	/// </summary>
	bool ToolMatchRequire(int recipeID)
	{
		if(craftRecipes[recipeID].itemCraftedID < 600)
		{
			for(int i = 0;i < 4;i++)
			{
				if(craftRecipes[recipeID].toolsNeeded[i] > player.toolsLevel[i])
				{
					return false;
				}
			}
			return true;
		}
		else
		{
			if(craftRecipes[recipeID].toolsNeeded[(craftRecipes[recipeID].itemCraftedID - 600) % 4] != player.toolsLevel[(craftRecipes[recipeID].itemCraftedID - 600) % 4])
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// For each non -1 slot, counts how often that ID appears up to and including that slot, so {5,
	/// 5, -1} needs two of item 5 by the second slot.
	/// </summary>
	bool CanCraft(int recipeID)
	{
		for(int i = 0;i < craftRecipes[recipeID].itemUsedID.Length;i++)
		{
			if(craftRecipes[recipeID].itemUsedID[i] != -1)
			{
				int needItemNum = 0;
				for(int j = 0;j <= i;j++)
				{
					if(craftRecipes[recipeID].itemUsedID[j] == craftRecipes[recipeID].itemUsedID[i])
					{
						needItemNum ++;
					}
				}
				if(needItemNum > player.getItemNum(craftRecipes[recipeID].itemUsedID[i]))
				{
					return false;
				}
			}
		}
		return true;
	}

	public void ResetCraftScrollBar()
	{
		craftScrollBar.value = 0;
	}
	
	/// <summary>
	/// Sorts recipes into four lists by crafted ID range: below 200, 200-399, 400-599, and 600 up.
	/// A negative ID leaves recipeItem null.
	/// </summary>
	void Start()
	{
		for(int i = 0;i < craftRecipes.Length;i++)
		{
			GameObject recipeItem = null;
			if(craftRecipes[i].itemCraftedID >= 0 && craftRecipes[i].itemCraftedID < 200)
			{
				recipeItem = NGUITools.AddChild(recipeLists[0],recipeItemPrefab);
			}
			else if(craftRecipes[i].itemCraftedID >= 200 && craftRecipes[i].itemCraftedID < 400)
			{
				recipeItem = NGUITools.AddChild(recipeLists[1],recipeItemPrefab);
			}
			else if(craftRecipes[i].itemCraftedID >= 400 && craftRecipes[i].itemCraftedID < 600)
			{
				recipeItem = NGUITools.AddChild(recipeLists[2],recipeItemPrefab);
			}
			else if(craftRecipes[i].itemCraftedID >= 600)
			{
				recipeItem = NGUITools.AddChild(recipeLists[3],recipeItemPrefab);
				
			}
			// The entry's name is the crafted ID, and craftReceiptID is its recipe index, which
			// Update uses to look the recipe up.
			recipeItem.name = craftRecipes[i].itemCraftedID.ToString();
			recipeItem.GetComponent<CraftItemUI>().craftReceiptID = i;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		for(int i = 0;i < recipeLists.Length;i++)
		{
			foreach(Transform item in recipeLists[i].transform)
			{
				int id = item.GetComponent<CraftItemUI>().craftReceiptID;
				// Hides an entry when a normal recipe fails the tool check, or when a moon cake
				// recipe's "mooncake" plus MoonCakeID flag is 0; PlayerPrefs.GetInt also returns 0
				// for a missing key.
				if((!craftRecipes[id].isMoonCake && !ToolMatchRequire(id)) || (craftRecipes[id].isMoonCake && (PlayerPrefs.GetInt("mooncake" + craftRecipes[id].MoonCakeID.ToString()) == 0)))
				{
					item.gameObject.SetActive(false);
				}
				else if(!CanCraft(id))
				{
					// Shown, but tinted red with a dimmed icon, when items are short.
					item.gameObject.SetActive(true);
					item.GetComponent<UISprite>().color = Color.red;
					item.transform.FindChild("Icon").GetComponent<UISprite>().color = disableColor;
				}
				else
				{
					item.gameObject.SetActive(true);
					item.GetComponent<UISprite>().color = Color.white;
					item.transform.FindChild("Icon").GetComponent<UISprite>().color = Color.white;
				}
			}
		}

		for(int i = 0;i < recipeLists.Length;i++)
		{
			// Repositions only the active grids, after entries were shown or hidden above.
			if(recipeLists[i].activeInHierarchy)
			{
				recipeLists[i].GetComponent<UIGrid>().Reposition();
			}
		}

		//制作选项
		if(nowShowRecipeID == -1)
		{
			// With nothing selected, hides the detail slots and disables crafting.
			canCrafted = false;
			craftOut.SetActive(false);
			for(int i = 0;i < craftItem.Length;i++)
			{
				craftItem[i].SetActive(false);
			}
		}
		else
		{
			// Starts true, and each shortfall found below can turn it false.
			canCrafted = true;
			craftOut.SetActive(true);
			craftOut.name = craftRecipes[nowShowRecipeID].itemCraftedID.ToString();
			// The Num label shows only for outputs above 1; FinishCraft reads this same label as
			// the quantity.
			if(craftRecipes[nowShowRecipeID].itemCraftedNum > 1)
			{
				craftOut.transform.FindChild("Num").gameObject.SetActive(true);
				craftOut.transform.FindChild("Num").GetComponent<UILabel>().text = craftRecipes[nowShowRecipeID].itemCraftedNum.ToString();
			}
			else
			{
				craftOut.transform.FindChild("Num").gameObject.SetActive(false);
			}
			for(int i = 0;i < craftItem.Length;i++)
			{
				if(craftRecipes[nowShowRecipeID].itemUsedID[i] == -1)
				{
					craftItem[i].SetActive(false);
				}
				else
				{
					craftItem[i].SetActive(true);
					craftItem[i].name = craftRecipes[nowShowRecipeID].itemUsedID[i].ToString();
					// Uses the same cumulative count as CanCraft, so the second slot of a repeated
					// ingredient turns red when only one is held.
					int needItemNum = 0;
					for(int j = 0;j <= i;j++)
					{
						if(craftRecipes[nowShowRecipeID].itemUsedID[j] == craftRecipes[nowShowRecipeID].itemUsedID[i])
						{
							needItemNum ++;
						}
					}
					if(needItemNum > player.getItemNum(craftRecipes[nowShowRecipeID].itemUsedID[i]))
					{
						craftItem[i].GetComponent<UISprite>().color = Color.red;
						craftItem[i].transform.FindChild("Icon").GetComponent<UISprite>().color = disableColor;
						canCrafted = false;
						craftItem[i].transform.FindChild("NotEnoughItem").gameObject.SetActive(true);
					}
					else
					{
						craftItem[i].GetComponent<UISprite>().color = Color.white;
						craftItem[i].transform.FindChild("Icon").GetComponent<UISprite>().color = Color.white;
						craftItem[i].transform.FindChild("NotEnoughItem").gameObject.SetActive(false);
					}
				}
			}

			// Checks only needs above 0, and compares with at-least rather than exact equality.
			for(int i = 0;i < 4;i++)
			{
				if(craftRecipes[nowShowRecipeID].toolsNeeded[i] > 0)
				{
					if(craftRecipes[nowShowRecipeID].toolsNeeded[i] > player.toolsLevel[i])
					{
						canCrafted = false;
					}
				}
			}
		}

		if(canCrafted)
		{
			craftButton.GetComponent<UIButton>().isEnabled = true;
		}
		else
		{
			craftButton.GetComponent<UIButton>().isEnabled = false;
		}
	}
}
