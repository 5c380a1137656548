/*
 * Tracks the ground the player is travelling over, applies its speed and mood modifiers to the
 * Player, and shows its name and modifiers in the HUD. When nextGroundDistance drops below zero,
 * Update picks a random ground allowed in the current world and swaps the old modifiers for the
 * new ones. Entering an indoor area takes the current ground's modifiers off and shows
 * indoorGround instead; leaving puts both back. Each removal from player.speed and
 * player.moodAddRate is paired with a matching addition.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroundController : MonoBehaviour {

	public Player player;
	public GroundData nowGround;
	public GroundData indoorGround;
	public bool indoorSetted;

	public GroundData[]	allGroundDatas;
	public float nextGroundDistance;

	public UISprite groundUIPic;
	public UILabel groundUIText;

	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
		if(!nowGround.worldLimit[this.GetComponent<GameController>().nowWorld]){
			// A starting ground that is not allowed in this world gets a negative distance, so the
			// first Update replaces it.
			nextGroundDistance = -1;
		}
		SetGroundDescribe();
	}
	
	// Update is called once per frame
	void Update () {
		// The travel step in GameController counts nextGroundDistance down; below zero a new
		// ground is picked. Indoors the outdoor ground's effects are off, so the pick waits for
		// the way out.
		if(nextGroundDistance < 0 && !indoorSetted){
			//生成新的地面
			List<int>	canUseGround = new List<int>();
			for(int i=0; i<allGroundDatas.Length; i++){
				if(allGroundDatas[i].worldLimit[this.GetComponent<GameController>().nowWorld]){
					//该世界的 将新增地面设为该地面的index 加到可用里
					canUseGround.Add(i);
				}
			}
			// If no ground is allowed in the world, nothing changes and the distance stays
			// negative, so the search runs again next frame.
			if(canUseGround.Count > 0){
				//从可用的地面数组里 随机找一个
				int	index	= canUseGround[Random.Range(0, canUseGround.Count)];
				// The old ground's effects come off before nowGround is replaced, because after
				// the swap they could no longer be read.
				player.speed -= nowGround.speedEff;
				player.moodAddRate -= nowGround.moodEff;
				nowGround	= allGroundDatas[index];
				// The distance is 70% to 130% of the base; a base of 100 gives a value between 70
				// and 130.
				nextGroundDistance	= Random.Range(0.7f*nowGround.baseDistance, 1.3f*nowGround.baseDistance);
				player.speed += nowGround.speedEff;
				player.moodAddRate += nowGround.moodEff;
				SetGroundDescribe();
			}
		}
		////////////////////////////////////////////////////
		///                                              ///
		///         是否有室内效果的情况 重新进行设置     ///
		///                                              ///
		////////////////////////////////////////////////////
		if(this.GetComponent<GameController>().isIndoor 
			&& !indoorSetted)
		{
			indoorSetted = true;
			SetGroundDescribeIndoor();
						
						// Indoors, the outdoor ground's effects are taken off; they are added back
						// on leaving.
						player.speed -= this.nowGround.speedEff;
						player.moodAddRate -= this.nowGround.moodEff;
		}
		else if(!this.GetComponent<GameController>().isIndoor 
			&& indoorSetted)
		{
			indoorSetted = false;
			SetGroundDescribe();
			
									player.speed += this.nowGround.speedEff;
									player.moodAddRate += this.nowGround.moodEff;
		}
	}
	
	void SetGroundDescribeIndoor () {
		groundUIText.text = LTLocalization.GetText(indoorGround.name);
		groundUIPic.spriteName = indoorGround.name;
	}
	
	void SetGroundDescribe(){
		//付上地面名给UI
		if(nowGround.name != string.Empty){
			groundUIText.text = LTLocalization.GetText(nowGround.name);
		}
		groundUIPic.spriteName = nowGround.name;
		//加上地面效果说明
		string	speedEffString = string.Empty;
		string	moodEffString = string.Empty;
		// Fractions are shown as percents: 0.2 gives "+20%", -0.1 gives "-10%", and zero leaves
		// the string empty.
		if(nowGround.speedEff > 0){
			speedEffString = "+" + (nowGround.speedEff*100).ToString() + "%";
		}
		else if(nowGround.speedEff < 0){
			speedEffString = (nowGround.speedEff*100).ToString() + "%";
		}
		if(nowGround.moodEff > 0){
			moodEffString = "+" + (nowGround.moodEff*100).ToString() + "%";
		}
		else if(nowGround.moodEff < 0){
			moodEffString = (nowGround.moodEff*100).ToString() + "%";
		}
		// The mood line is added only for a nonzero mood effect, while the speed line is always
		// added, even when its value is empty.
		if(moodEffString != string.Empty){
			this.groundUIText.text += "\n\n" + LTLocalization.GetText("移速") + speedEffString + "\n" + 
			LTLocalization.GetText("心情") + moodEffString;
		}
		else{
			this.groundUIText.text += "\n\n" + LTLocalization.GetText("移速") + speedEffString;
		}
	}
}
