/*
 * Keeps a grid of item buttons in step with the player's inventoryItem list and marks entries
 * holding food close to rotting. RefreshItemMenu runs on each enable. It drops duplicate and stale
 * children, updates counts and adds missing entries, then repositions the grid and the scroll
 * view. Update repaints every child's background each frame from GetFoodAlmostRotNum, so every
 * child's name must parse as an item ID.
 */
using UnityEngine;

public class ItemMenu : MonoBehaviour
{
	public Player playerScript;
	public GameObject itemGrid;
	public GameObject itemPrefab;
	public UIScrollBar itemScrollBar;
	public GameObject sortButton;

	void Awake ()
	{
		playerScript = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
	}

	void Update ()
	{
		for (int i=itemGrid.transform.childCount-1;i>=0;i--)
		{
			// The background switches to the rot sprite while any unit of that item is near
			// rotting, and back to the plain one otherwise.
			if (playerScript.GetFoodAlmostRotNum(int.Parse(itemGrid.transform.GetChild(i).name))>0)
			{
				itemGrid.transform.GetChild(i).GetComponent<UISprite>().spriteName = "腐烂底";
			}
			else
			{
				itemGrid.transform.GetChild(i).GetComponent<UISprite>().spriteName = "物品合成列表底";
			}
		}
		itemGrid.GetComponent<UIGrid>().Reposition();
	}

	void OnEnable()
	{
		RefreshItemMenu();
	}

	/// <summary>
	/// Toggles the grid between Alphabetic and Custom sorting, greying the clicked button while
	/// Alphabetic is on, then repositions at once.
	/// </summary>
	public void SortItemMenu (UIButton buttonClicked)
	{
		if (itemGrid.GetComponent<UIGrid>().sorting == UIGrid.Sorting.Alphabetic)
		{
			itemGrid.GetComponent<UIGrid>().sorting = UIGrid.Sorting.Custom;
			buttonClicked.defaultColor = Color.white;
		}
		else
		{
			itemGrid.GetComponent<UIGrid>().sorting = UIGrid.Sorting.Alphabetic;
			buttonClicked.defaultColor = Color.gray;
		}
		itemGrid.GetComponent<UIGrid>().repositionNow=true;
		itemGrid.GetComponent<UIGrid>().Reposition();
	}

	//刷新 itemMenu
	void RefreshItemMenu ()
	{
		bool isHave;
		
		// Removes later duplicates by name and keeps the lowest index. Destroy takes effect at the
		// end of the frame, so child indices stay stable through these loops.
		for (int i=itemGrid.transform.childCount-1;i>=0;i--)
		{
			for (int j=i-1;j>=0;j--)
			{
				if (itemGrid.transform.GetChild(i).name == itemGrid.transform.GetChild(j).name)
				{
					Destroy(itemGrid.transform.GetChild(i).gameObject);
					break;
				}
			}
		}

		for (int i=itemGrid.transform.childCount-1;i>=0;i--)
		{
			isHave = false;

			foreach (var item in playerScript.inventoryItem)
			{
				if (item.itemID.ToString() == itemGrid.transform.GetChild(i).name)
				{
					isHave = true;
					break;
				}
			}
			if (!isHave)
			{

					// If the removed entry held the UICamera selection, the selection moves to the
					// next entry, or else to the previous one. When no other entry exists, it
					// moves to sortButton.
					if (UICamera.selectedObject==itemGrid.transform.GetChild(i).gameObject)
					{
						if (itemGrid.transform.childCount>1)
						{
							if (i<itemGrid.transform.childCount-1)
							{
								UICamera.selectedObject = itemGrid.transform.GetChild(i+1).gameObject;
							}
							else
							{
								UICamera.selectedObject = itemGrid.transform.GetChild(i-1).gameObject;
							}
						}
						else
						{
							UICamera.selectedObject = sortButton;
						}
					}
					Destroy(itemGrid.transform.GetChild(i).gameObject);
				
			}
		}

		foreach (var item in playerScript.inventoryItem)
		{
			isHave = false;

			foreach (Transform child in itemGrid.transform)
			{
				if (child.name == item.itemID.ToString())
				{
					isHave = true;
					// The Count of getDayTime is shown as the quantity; for exactly one, the
					// number and its backing are hidden.
					if (item.getDayTime.Count!=1)
					{
						child.FindChild("Num").GetComponent<UILabel>().text = item.getDayTime.Count.ToString();
						child.FindChild("NumBack").gameObject.SetActive(true);
					}
					else
					{
						child.FindChild("Num").GetComponent<UILabel>().text = string.Empty;
						child.FindChild("NumBack").gameObject.SetActive(false);
					}
					break;
				}
			}

			if (!isHave)
			{
				// Missing items get a new child from itemPrefab, named by ID so later refreshes
				// and Update can match it.
				GameObject itemForUI = NGUITools.AddChild(itemGrid.gameObject,itemPrefab);
				itemForUI.name = item.itemID.ToString();
				if (item.getDayTime.Count!=1)
				{
					itemForUI.transform.FindChild("Num").GetComponent<UILabel>().text = item.getDayTime.Count.ToString();
					itemForUI.transform.FindChild("NumBack").gameObject.SetActive(true);
				}
				else
				{
					itemForUI.transform.FindChild("Num").GetComponent<UILabel>().text = string.Empty;
					itemForUI.transform.FindChild("NumBack").gameObject.SetActive(false);
				}
			}
		}
		itemGrid.GetComponent<UIGrid>().Reposition();
		base.GetComponent<UIScrollView>().UpdateScrollbars();
		base.GetComponent<UIScrollView>().UpdatePosition();
		// Sends OnPress(false) to the parent after the list is rebuilt.
		transform.parent.SendMessage("OnPress",false);
	}
}
