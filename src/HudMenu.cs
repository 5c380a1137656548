/*
 * Drives the character panel. Each time it is enabled it refreshes the difficulty, day, job, skill
 * tree and postcard collection, and every frame it rewrites the level, experience, attribute,
 * skill-point and combat stat labels from the Player. Skill and postcard slots are found by child
 * names built from their indices, so the hierarchy under skillButtons and PostCards must use those
 * numeric names. The attribute plus buttons are shown only while unspent attribute points remain.
 */
using UnityEngine;

public class HudMenu : MonoBehaviour {
	
	public Player player;
	public GameObject skillMenu;
	public GameObject hudClose;
	
	public UILabel lvText;
	public UILabel expText;
	public UILabel attriPointText;
	public UILabel skillPointText;
	
	public UILabel strText;
	public UILabel aglText;
	public UILabel inteText;
	public UILabel conText;
	
	public GameObject strPlus;
	public UILabel tempStr;
	
	public GameObject aglPlus;
	public UILabel tempAgl;
	
	public GameObject intePlus;
	public UILabel tempInte;
	
	public GameObject conPlus;
	public UILabel tempCon;
	
	public UISprite expBar;
	private int	expBarHeight;
	
	public GameObject skillButtons;

	public GameObject skillPoint;
	
	public UILabel playerDetails;
	
	public GameObject	PostCards;
	
	public UISprite infamyBlood;
	public UILabel	difLabel;
	public UILabel	dayLabel;
	public UILabel	jobLabel;


	//用来存放名片中文名//
	public string[]	postcardName;


	public Color tempAttriPlus;
	public Color tempAttriMinus;

	/// <summary>
	/// Reads each postcard's label text once, as authored in the scene, and keeps it for use as a
	/// localization key; this has to happen before RefreshPostCard, which overwrites those labels.
	/// </summary>
	void Awake () {
		postcardName = new string[player.postCard.Length];
		for(int i=0; i<player.postCard.Length; i++){
			postcardName[i] = PostCards.transform.FindChild(i.ToString()).FindChild("Label").GetComponent<UILabel>().text;
		}
	}

	// Use this for initialization
	void Start () {
		// The full bar height is taken once here and used as the 100% height in Update.
		expBarHeight = expBar.height;
	}

	void OnEnable(){
		//GENPC//
		GameObject.FindGameObjectWithTag("GameController").GetComponent<GameTutorial>().MainTutorialStart(7);
		// Infamy sets the overlay's alpha: 500 gives 0.5, and 1000 gives full opacity.
		infamyBlood.color = new Color(1.0f,1.0f,1.0f,player.gameController.infamy/1000.0f);
		// Difficulties 0 and 1 have their own labels; any other value shows the third.
		if(player.gameController.gameDifficulty == 0){
			difLabel.text = LTLocalization.GetText("普通");
		}else if(player.gameController.gameDifficulty == 1){
			difLabel.text = LTLocalization.GetText("困难");
		}else{
			difLabel.text = LTLocalization.GetText("地狱");
		}
		dayLabel.text = LTLocalization.GetText("天数") + " " + player.gameController.day.ToString();
		
		jobLabel.text = LTLocalization.GetText(player.gameController.startJob);
		//这个比较坑行//
		jobLabel.parent.GetComponent<ShowDescribeText>().nameInfo = LTLocalization.GetText("技能");
		// The job label's parent holds a tooltip, which is filled with the job skill's
		// description.
		jobLabel.parent.GetComponent<ShowDescribeText>().describeInfo = player.gameController.jobSkillDescribe;

		RefreshSkillMenu();

		RefreshPostCard();
	}
	
	/// <summary>
	/// Switches between the skill menu and hudClose, so that exactly one of the two is left active.
	/// </summary>
	public void EnableSkillMenu () {
		if(skillMenu.activeInHierarchy){
			skillMenu.SetActive(false);
			hudClose.SetActive(true);
		}
		else{
			skillMenu.SetActive(true);
			hudClose.SetActive(false);
		}
	}

	/// <summary>
	/// Groups start at skill indices 0, 3, ..., 18, and each holds three skills, so skills 0 to 20
	/// are drawn. A group unlocks once player.level reaches its first index: at level 5 groups 0
	/// and 3 are open, while group 6 is locked and blacked out.
	/// </summary>
	public void RefreshSkillMenu(){
		//for-3是因为技能是7组的 每组3个 for-18是全解了
		for(int i=0; i<=18; i+=3){
			if(i > player.level){
				skillButtons.transform.FindChild(i.ToString()).FindChild("SkillLock").gameObject.SetActive(true);
				skillButtons.transform.FindChild(i.ToString()).FindChild("Back").GetComponent<UISprite>().color = Color.black;
				//每组3次 每组的第3个开始 到第18个为止
				for(int j=0; j<3; j++){
					skillButtons.transform.FindChild(i.ToString()).FindChild((i+j).ToString()).FindChild("SkillIcon").GetComponent<UISprite>().color = Color.black;
					skillButtons.transform.FindChild(i.ToString()).FindChild((i+j).ToString()).FindChild("SkillState").gameObject.SetActive(false);
					skillButtons.transform.FindChild(i.ToString()).FindChild((i+j).ToString()).FindChild("SkillLittlePlus").gameObject.SetActive(false);
				}
			}
			//<=level
			else{
				skillButtons.transform.FindChild(i.ToString()).FindChild("SkillLock").gameObject.SetActive(false);
				skillButtons.transform.FindChild(i.ToString()).FindChild("Back").GetComponent<UISprite>().color = Color.white;
				for(int j=0; j<3; j++){
					skillButtons.transform.FindChild(i.ToString()).FindChild((i+j).ToString()).FindChild("SkillIcon").GetComponent<UISprite>().color = Color.white;
					skillButtons.transform.FindChild(i.ToString()).FindChild((i+j).ToString()).FindChild("SkillState").gameObject.SetActive(true);
					// In an open group, a learned skill gets the lit sprite. An unlearned one gets
					// the available sprite and the small plus only while skill points remain;
					// otherwise it is blacked out like a locked skill.
					if(player.skills[i+j]){
						skillButtons.transform.FindChild(i.ToString()).FindChild((i+j).ToString()).FindChild("SkillState").GetComponent<UISprite>().spriteName = "技能已点亮";
						skillButtons.transform.FindChild(i.ToString()).FindChild((i+j).ToString()).FindChild("SkillState").GetComponent<UISprite>().MakePixelPerfect();
						skillButtons.transform.FindChild(i.ToString()).FindChild((i+j).ToString()).FindChild("SkillLittlePlus").gameObject.SetActive(false);
					}
					else if(player.skillPoint > 0){
						skillButtons.transform.FindChild(i.ToString()).FindChild((i+j).ToString()).FindChild("SkillState").GetComponent<UISprite>().spriteName = "技能可点亮";
						skillButtons.transform.FindChild(i.ToString()).FindChild((i+j).ToString()).FindChild("SkillState").GetComponent<UISprite>().MakePixelPerfect();
						skillButtons.transform.FindChild(i.ToString()).FindChild((i+j).ToString()).FindChild("SkillLittlePlus").gameObject.SetActive(true);
					}
					else{
						skillButtons.transform.FindChild(i.ToString()).FindChild((i+j).ToString()).FindChild("SkillIcon").GetComponent<UISprite>().color = Color.black;
						skillButtons.transform.FindChild(i.ToString()).FindChild((i+j).ToString()).FindChild("SkillState").gameObject.SetActive(false);
						skillButtons.transform.FindChild(i.ToString()).FindChild((i+j).ToString()).FindChild("SkillLittlePlus").gameObject.SetActive(false);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Found postcards show their localized name in light tan. Unfound ones are blacked out and
	/// show the localized not-found text, and the child named after the index is shown only when
	/// the card is found.
	/// </summary>
	public void RefreshPostCard(){
		for(int i=0; i<player.postCard.Length; i++){
			if(player.postCard[i]){
				PostCards.transform.FindChild(i.ToString()).GetComponent<UISprite>().color = Color.white;
				PostCards.transform.FindChild(i.ToString()).FindChild(i.ToString()).gameObject.SetActive(true);
				PostCards.transform.FindChild(i.ToString()).FindChild("Label").GetComponent<UILabel>().text = LTLocalization.GetText(postcardName[i]);
				PostCards.transform.FindChild(i.ToString()).FindChild("Label").GetComponent<UILabel>().color = new Color32(218, 182, 146, 255);
			}
			else{
				PostCards.transform.FindChild(i.ToString()).GetComponent<UISprite>().color = Color.black;
				PostCards.transform.FindChild(i.ToString()).FindChild(i.ToString()).gameObject.SetActive(false);
				PostCards.transform.FindChild(i.ToString()).FindChild("Label").GetComponent<UILabel>().text = LTLocalization.GetText("未发现");
				PostCards.transform.FindChild(i.ToString()).FindChild("Label").GetComponent<UILabel>().color = new Color32(199, 199, 199, 255);
			}
		}
	}
	
	/// <summary>
	/// Sets the bonus labels for the four attributes. The format "+#;-#;0" gives "+3" for 3 and
	/// "-2" for -2, colored with tempAttriPlus or tempAttriMinus; a zero bonus blanks the label and
	/// leaves its old color.
	/// </summary>
	private void SetTempText(){
		if(player.tempStr == 0){
			tempStr.text = string.Empty;
		}
		else{
			tempStr.text = player.tempStr.ToString("+#;-#;0");
			if(player.tempStr > 0){
				tempStr.color = tempAttriPlus;
			}
			else if(player.tempStr < 0){
				tempStr.color = tempAttriMinus;
			}
		}
		if(player.tempAgl == 0){
			tempAgl.text = string.Empty;
		}
		else{
			tempAgl.text = player.tempAgl.ToString("+#;-#;0");
			if(player.tempAgl > 0){
				tempAgl.color = tempAttriPlus;
			}
			else if(player.tempAgl < 0){
				tempAgl.color = tempAttriMinus;
			}
		}
		if(player.tempInte == 0){
			tempInte.text = string.Empty;
		}
		else{
			tempInte.text = player.tempInte.ToString("+#;-#;0");
			if(player.tempInte > 0){
				tempInte.color = tempAttriPlus;
			}
			else if(player.tempInte < 0){
				tempInte.color = tempAttriMinus;
			}
		}
		if(player.tempCon == 0){
			tempCon.text = string.Empty;
		}
		else{
			tempCon.text = player.tempCon.ToString("+#;-#;0");
			if(player.tempCon > 0){
				tempCon.color = tempAttriPlus;
			}
			else if(player.tempCon < 0){
				tempCon.color = tempAttriMinus;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		lvText.text = LTLocalization.GetText("等级") + " " + player.level.ToString();
		
		expText.text = player.exp.ToString("f0") + "/" + player.maxExp.ToString();
		
		// The bar scales with experience and is capped at full height: with exp 50, maxExp 200 and
		// a height of 100, it is 25.
		expBar.height = (int)(expBarHeight*Mathf.Min(1.0f, player.exp/player.maxExp));
		
		
		attriPointText.text = player.attriPoint.ToString();
		
		skillPointText.text = LTLocalization.GetText("技能点") + ": " + player.skillPoint.ToString();
		
		// The main labels show each attribute without its bonus, which SetTempText shows beside
		// it.
		strText.text = (player.str - player.tempStr).ToString();
		aglText.text = (player.agl - player.tempAgl).ToString();
		inteText.text = (player.inte - player.tempInte).ToString();
		conText.text = (player.con - player.tempCon).ToString();
		
		SetTempText();
		
						
		if(player.skillPoint == 0){
			skillPoint.SetActive(false);
		}
		else{
			skillPoint.SetActive(true);
		}
						
		// A negative attribute point count is reset to zero on the Player before the plus buttons
		// are toggled.
		if(player.attriPoint <= 0){
			player.attriPoint = 0;
		}
		if(player.attriPoint <= 0){
			strPlus.SetActive(false);
			aglPlus.SetActive(false);
			intePlus.SetActive(false);
			conPlus.SetActive(false);
		}
		else{
			strPlus.SetActive(true);
			aglPlus.SetActive(true);
			intePlus.SetActive(true);
			conPlus.SetActive(true);
		}
		
		// Most rates are already stored as percents, but cirtAtkPercent is a fraction, so 1.5 is
		// shown as 150.0%.
		playerDetails.text = LTLocalization.GetText("伤害") + ": " + player.minDamage.ToString("f1") + "-" + player.maxDamage.ToString("f1") + "\n" + 
		LTLocalization.GetText("护甲") + ": " + player.minArmor.ToString("f1") + "-" + player.maxArmor.ToString("f1") + "\n" + 
		LTLocalization.GetText("命中率") + ": " + player.baseAcc.ToString("f1") + "%\n" + 
		LTLocalization.GetText("攻击速度") + ": " + player.attackSpeed.ToString("f2") + "\n" + 
		LTLocalization.GetText("暴击率") + ": " + player.cirtAtkRate.ToString("f1") + "%\n" + 
		LTLocalization.GetText("暴击伤害") + ": " + (player.cirtAtkPercent*100.0f).ToString("f1") + "%\n" + 
		LTLocalization.GetText("闪避率") + ": " + player.evdRate.ToString("f1") + "%\n" + 
		LTLocalization.GetText("连击率") + ": " + player.anotherAtkRate.ToString("f1") + "%\n" + 
		LTLocalization.GetText("抵抗率") + ": " + player.doubleDefRate.ToString("f1") + "%\n" + 
		LTLocalization.GetText("移动速度") + ": " + player.speed.ToString("f2");
	}
}
