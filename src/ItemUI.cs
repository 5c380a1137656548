/*
 * Each frame shows the player's carried weight against the maximum and sets the four tool-level
 * sprites. On enable it refreshes the scroll bar and calls MainTutorialStart with 1.
 */
using UnityEngine;

public class ItemUI : MonoBehaviour
{
	public Player player;
	public UILabel weightText;
	public UISprite handcartLevelSprite;
	public UISprite potLevelSprite;
	public UISprite workshopLevelSprite;
	public UISprite torchLevelSprite;
	public GameObject itemScrollBar;

	void OnEnable()
	{
		itemScrollBar.GetComponent<UIScrollBar>().ForceUpdate();

		GameObject.FindGameObjectWithTag("GameController").GetComponent<GameTutorial>().MainTutorialStart(1);
	}

	void Update ()
	{
		weightText.text = (player.nowWeight.ToString()+"/"+player.maxWeight.ToString());
		// Sprite names are 596 plus the slot index plus four per level. For example, toolsLevel[1]
		// of 2 gives 605, which matches the upgrade IDs that SetItemDescribe decodes.
		handcartLevelSprite.spriteName = (596+4*player.toolsLevel[0]).ToString();
		potLevelSprite.spriteName = (597+4*player.toolsLevel[1]).ToString();
		workshopLevelSprite.spriteName = (598+4*player.toolsLevel[2]).ToString();
		torchLevelSprite.spriteName = (599+4*player.toolsLevel[3]).ToString();
	}
}
