/*
 * Updates the health, mood, food and water labels and bars from the Player every frame. It also
 * drives a trailing bar that slowly shrinks down to the health bar after damage.
 */
using UnityEngine;

public class HudUI : MonoBehaviour {
	
	public Player	player;
	
	
	public UILabel	hpText;
	public UILabel	moodText;
	public UILabel	foodText;
	public UILabel	waterText;
	public UISprite moodSprite;
	
	public int	hpBarHeight;
	public int	stateBarHeight;
	
	public UISprite hpBar;
	public UISprite moodBar;
	public UISprite foodBar;
	public UISprite waterBar;
	
	public UISprite hpDownBar;
	
	public float hpDownBarCount;
	
	public GameObject upgradeArrow;
	
	//改进 慢动作下血掉末尾的一段细节//
	private float downNum;

	// Use this for initialization
	void Start () {
		hpBarHeight = hpBar.height;
		stateBarHeight = moodBar.height;
	}
	
	// Update is called once per frame
	void Update () {

		hpText.text = player.GetState(0).ToString("f0") + " / " + player.maxHp.ToString();

		moodText.text = player.GetState(1).ToString("f0");
		foodText.text = player.GetState(2).ToString("f0");
		waterText.text = player.GetState(3).ToString("f0");

		if(player.GetState(2) > 0.0f){
			foodText.color = Color.white;
		}
		else{
			foodText.color = Color.red;
		}

		if(player.GetState(3) > 0.0f){
			waterText.color = Color.white;
		}
		else{
			waterText.color = Color.red;
		}

		// A mood under 30 shows the sad face.
		if(player.GetState(1) < 30){
			moodSprite.spriteName = "难过";
		}
		else{
			moodSprite.spriteName = "开心";
		}

		// Each bar is its starting height times value over maximum, and negative values are drawn
		// as empty: hp 30 of 120 on a 200-pixel bar gives 50.
		hpBar.height	=	(int)(Mathf.Max(0,player.hp)/player.maxHp * hpBarHeight);              	//hp
		moodBar.height	=	(int)(Mathf.Max(0,player.mood)/player.maxMood * stateBarHeight);      
		foodBar.height	=	(int)(Mathf.Max(0,player.food)/player.maxFood * stateBarHeight);      
		waterBar.height	=	(int)(Mathf.Max(0,player.water)/player.maxWater * stateBarHeight);    

		//hpdown
		if(hpDownBar.height > hpBar.height){
			// The trailing bar loses one pixel for each whole unit accumulated, at 5 to 20 pixels
			// a second depending on the gap; a 50-pixel gap shrinks at 20.
			hpDownBarCount += RealTime.deltaTime*Mathf.Clamp((hpDownBar.height-hpBar.height),5,20);
			while(hpDownBarCount>1.0f){
				hpDownBarCount--;
				hpDownBar.height--;
			}
		}
		else{
			downNum = 0;
			hpDownBar.height = hpBar.height;
		}
		//GENPC//
		if(player.attriPoint > 0){
			upgradeArrow.SetActive(true);
		}else{
			upgradeArrow.SetActive(false);
		}
	}
}
