/*
 * Shows a floating description panel and two action buttons for whatever UI object
 * GameController.selectedObject points at. Each frame Update compares the selection with
 * nowShowObject. When the selection changes, it sets the buttons' visibility, labels and click
 * sounds for that kind of object, moves the dark mask onto it and plays the mask's fade. When the
 * selection is cleared or inactive, it calls DisableDescribe instead. While an object is shown,
 * Update places the panel beside it with SetPosToNowshowobj and fills the labels, through
 * SetItemDescribe for items whose name is a numeric ID. Start must run first, because it looks up
 * the labels and the GameController and Player that the rest of the code reads.
 */
using UnityEngine;

public class ItemIntroductionUI : MonoBehaviour
{
	public GameObject LButton;
	public GameObject RButton;
	public GameObject Mask;
	/// <summary>
	/// Fade tween for the mask: it plays forward on each new selection and in reverse in
	/// DisableDescribe.
	/// </summary>
	public TweenAlpha blackAnim;

	/// <summary>
	/// Child labels looked up by name in Start; SetItemDescribe and DisableDescribe blank all six
	/// before writing or hiding, so no text from an earlier object is left behind.
	/// </summary>
	private UILabel nameText;
	private UILabel typeText;
	private UILabel weightText;
	private UILabel describeText;
	private UILabel detailText;
	private UILabel rotText;

	private GameController gameController;
	private Player player;
	/// <summary>
	/// Asked whether a recipe is known when a CraftItemInteract object is selected.
	/// </summary>
	public CraftItemMenu craftController;

	/// <summary>
	/// Selection currently displayed. It is compared with GameController.selectedObject each frame
	/// to detect a new selection, and it is null while the panel is hidden.
	/// </summary>
	private GameObject nowShowObject;

	/// <summary>
	/// Arrow from the panel to the object; LeftX, RightX, UpY and DownY are its local positions for
	/// each side chosen in SetPosToNowshowobj.
	/// </summary>
	public GameObject itemArrow;
	public float LeftX;
	public float RightX;
	public float UpY;
	public float DownY;

	// Use this for initialization
	void Start ()
	{
		// Each lookup expects a direct child with exactly this name that carries a UILabel.
		nameText = transform.FindChild("Name").GetComponent<UILabel>();
		typeText = transform.FindChild("Type").GetComponent<UILabel>();
		weightText = transform.FindChild("Weight").GetComponent<UILabel>();
		describeText = transform.FindChild("Describe").GetComponent<UILabel>();
		detailText = transform.FindChild("Detail").GetComponent<UILabel>();
		rotText = transform.FindChild("Rot").GetComponent<UILabel>();
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
	}

	// Update is called once per frame
	void Update ()
	{
		// An inactive selection counts as no selection, so disabling the selected object hides the
		// panel.
		if (GameController.selectedObject != null && GameController.selectedObject.activeInHierarchy)
		{
			// The button setup below runs once for each new selection, not every frame.
			if (nowShowObject != GameController.selectedObject)
			{
				nowShowObject = GameController.selectedObject;
				// Re-enables the left button, which the skill branch may have disabled for an
				// earlier selection.
				LButton.GetComponent<UIButton>().isEnabled = true;

				// The mask jumps to the object's world position before fading in.
				Mask.transform.position = nowShowObject.transform.position;
				blackAnim.PlayForward ();

				// Equipped items get only the right button.
				if (nowShowObject.GetComponent<EquipUI>()!=null)
				{
					LButton.SetActive(false);
					RButton.SetActive(true);
					RButton.transform.FindChild("Label").GetComponent<UILabel>().text = LTLocalization.GetText("卸下");
				}
				else if (nowShowObject.CompareTag("SimpleItem"))
				{
					// Item objects are named by their numeric ID, and a name that does not parse
					// makes int.Parse throw. The ID range picks the data table: 0–199 index
					// weaponDate, and 400–599 index partDate offset by 400.
					int itemID = int.Parse(nowShowObject.name);
					if (itemID>=0 && itemID<=199)
					{
						LButton.SetActive(true);
						LButton.transform.FindChild("Label").GetComponent<UILabel>().text = LTLocalization.GetText("装备动词");
						RButton.SetActive(true);
						// The right button's label depends on whether toolsLevel[2] is above zero.
						if (player.toolsLevel[2]>0)
						{
							RButton.transform.FindChild("Label").GetComponent<UILabel>().text = LTLocalization.GetText("拆解");
						}
						else
						{
							RButton.transform.FindChild("Label").GetComponent<UILabel>().text = LTLocalization.GetText("丢弃");
						}
						
						// The click sound is optional per weapon entry; a null clip plays nothing.
						if (gameController.weaponDate[itemID].clickSound != null)
						{
							NGUITools.PlaySound(gameController.weaponDate[itemID].clickSound);
						}
					}
					else if (itemID>=200 && itemID<=399)
					{
						// The bag sound plays for every food ID, unlike weapons and parts, which
						// use their own clips.
						NGUITools.PlaySound(Resources.Load("Sound/Bag") as AudioClip);
						LButton.SetActive(true);
						LButton.transform.FindChild("Label").GetComponent<UILabel>().text = LTLocalization.GetText("使用");
						RButton.SetActive(true);
						// IDs 200 and 202 get a different right-button label from other food IDs.
						if (itemID != 200 && itemID != 202)
						{
							RButton.transform.FindChild("Label").GetComponent<UILabel>().text = LTLocalization.GetText("丢弃");
						}
						else
						{
							RButton.transform.FindChild("Label").GetComponent<UILabel>().text = LTLocalization.GetText("倒空");
						}
					}
					else if (itemID>=400 && itemID<=599)
					{
						// ID 427 is the only part given both buttons; other parts show only the
						// right one, with a label chosen by isToy.
						if (itemID == 427)
						{
							LButton.SetActive(true);
							RButton.SetActive(true);
							LButton.transform.FindChild("Label").GetComponent<UILabel>().text = LTLocalization.GetText("放置");
							RButton.transform.FindChild("Label").GetComponent<UILabel>().text = LTLocalization.GetText("丢弃");
						}
						else if (gameController.partDate[itemID - 400].isToy)
						{
							LButton.SetActive(false);
							RButton.SetActive(true);
							RButton.transform.FindChild("Label").GetComponent<UILabel>().text = LTLocalization.GetText("拆解");
						}
						else
						{
							LButton.SetActive(false);
							RButton.SetActive(true);
							RButton.transform.FindChild("Label").GetComponent<UILabel>().text = LTLocalization.GetText("丢弃");
						}

						// Runs for every part ID, including 427, after the buttons are set.
						if (gameController.partDate[itemID-400].clickSound != null)
						{
							NGUITools.PlaySound(gameController.partDate[itemID-400].clickSound);
						}
					}
				}
				else if (nowShowObject.GetComponent<CraftItemUI>()!=null || nowShowObject.GetComponent<CraftItemInteract>()!=null)
				{
					// CraftItemUI entries hide the left button and push their craftReceiptID to
					// the object named CraftUI through SendMessage.
					if (nowShowObject.GetComponent<CraftItemUI>()!=null)
					{
						LButton.SetActive(false);
						GameObject.Find("CraftUI").SendMessage("SetShowRecipeID",GameController.selectedObject.GetComponent<CraftItemUI>().craftReceiptID);
						NGUITools.PlaySound(Resources.Load("Sound/Paper") as AudioClip);
					}
					else if(craftController.HaveRecipe(int.Parse(nowShowObject.name)))
					{
						// For CraftItemInteract objects, the left button appears only when
						// craftController.HaveRecipe is true for the ID parsed from the object's
						// name.
						LButton.SetActive(true);
						LButton.transform.FindChild("Label").GetComponent<UILabel>().text = LTLocalization.GetText("配方");
					}
					else
					{
						LButton.SetActive(false);
					}
					// Crafting objects never show the right button, whichever branch ran above.
					RButton.SetActive(false);
				}
				else if (nowShowObject.name == "SkillIcon")
				{
					LButton.SetActive(true);
					// The skill index comes from the parent object's name. Checks run in order:
					// already learned, then not learnable, then no points. The first check that
					// holds disables the button with its own label. For example, a learnable,
					// unlearned skill with skillPoint 0 ends disabled by the third check.
					if (player.skills[int.Parse(nowShowObject.transform.parent.gameObject.name)])
					{
						LButton.transform.FindChild("Label").GetComponent<UILabel>().text = LTLocalization.GetText("已学习");
						LButton.GetComponent<UIButton>().isEnabled = false;
					}
					else if(!player.SkillLearnable(int.Parse(nowShowObject.transform.parent.gameObject.name)))
					{
						LButton.transform.FindChild("Label").GetComponent<UILabel>().text = LTLocalization.GetText("等级不足");
						LButton.GetComponent<UIButton>().isEnabled = false;
					}
					else if (player.skillPoint == 0)
					{
						LButton.transform.FindChild("Label").GetComponent<UILabel>().text = LTLocalization.GetText("无技能点");
						LButton.GetComponent<UIButton>().isEnabled = false;
					}
					else
					{
						// Only this case leaves the button enabled, as set at the top of the
						// block.
						LButton.transform.FindChild("Label").GetComponent<UILabel>().text = LTLocalization.GetText("学习");
					}
					RButton.SetActive(false);
				}
				else
				{
					// Any other selectable object shows no buttons, though the panel may still
					// show text below.
					LButton.SetActive(false);
					RButton.SetActive(false);
				}
			}
		}
		else
		{
			DisableDescribe();
		}

		if (nowShowObject != null)
		{
			// Position and text are rewritten every frame while an item is shown, so changes such
			// as a new rot count appear at once. An item is described only while its BoxCollider
			// is enabled.
			if (nowShowObject.GetComponent<ItemIntroduction>() != null && nowShowObject.GetComponent<BoxCollider>().enabled)
			{
				GetComponent<TweenAlpha>().PlayForward();
				SetPosToNowshowobj();
				SetItemDescribe();
			}
			else if (nowShowObject.GetComponent<ShowDescribeText>() != null && !nowShowObject.GetComponent<ShowDescribeText>().simpleDescribe)
			{
				GetComponent<TweenAlpha>().PlayForward();
				SetPosToNowshowobj();
				// Only name and description are used here. The other labels are blanked, and
				// literal backslash-n sequences in the localized text become real line breaks.
				typeText.text = string.Empty;
				weightText.text = string.Empty;
				detailText.text = string.Empty;
				rotText.text = string.Empty;
				nameText.text = LTLocalization.GetText(nowShowObject.GetComponent<ShowDescribeText>().nameInfo).Replace("\\n","\n");
				describeText.text = LTLocalization.GetText(nowShowObject.GetComponent<ShowDescribeText>().describeInfo).Replace("\\n","\n");
			}
			else
			{
				DisableDescribe();
				// The selection is kept, so the next frame does not take it for a new one.
				nowShowObject = GameController.selectedObject;
			}
		}
	}

	/// <summary>
	/// Places the panel next to nowShowObject and points itemArrow at it. The object's size comes
	/// from its UISprite, or otherwise from its UILabel, so it needs one of the two. Bounds are in
	/// UI units and are multiplied by the UI Root scale before they are compared with world
	/// positions.
	/// </summary>
	void SetPosToNowshowobj()
	{
		float rightWidth;
		float downHeight;
		if (nowShowObject.GetComponent<UISprite>()!=null)
		{
			rightWidth = (nowShowObject.GetComponent<UISprite>().width);
			downHeight = (nowShowObject.GetComponent<UISprite>().height);
		}
		else
		{
			rightWidth = (nowShowObject.GetComponent<UILabel>().width);
			downHeight = (nowShowObject.GetComponent<UILabel>().height);
		}


		float xToAdd; 
		float yToAdd;
		float arrowXToSet;
		float arrowYToSet;
		float arrowXScaleToSet;
		float arrowYScaleToSet;

		// Past the right bound of 568 minus half the panel width, the panel shifts so its right
		// edge lines up with the object's. For example, an object 100 wide and a panel 300 wide
		// give xToAdd -100, which puts the panel's right edge 50 right of the object's centre,
		// where the object's right edge is.
		if (nowShowObject.transform.position.x>(568f-GetComponent<UISprite>().width*0.5f)*GameObject.Find("UI Root").transform.localScale.x)
		{
			xToAdd = 0.5f*(rightWidth-GetComponent<UISprite>().width);
			arrowXToSet = RightX;
			arrowXScaleToSet = 1f;
		}
		else if (nowShowObject.transform.position.x<(-568f+GetComponent<UISprite>().width*0.5f)*GameObject.Find("UI Root").transform.localScale.x)
		{
			// Mirror of the right-edge case: the panel's left edge lines up with the object's, and
			// the arrow is flipped horizontally through a scale of -1.
			xToAdd = -0.5f*(rightWidth-GetComponent<UISprite>().width);
			arrowXToSet = LeftX;
			arrowXScaleToSet = -1f;
		}
		else
		{
			// Otherwise the panel is centred horizontally on the object, and the arrow sits at
			// local x 0.
			xToAdd = 0f;
			arrowXToSet = 0f;
			arrowXScaleToSet = 1f;
		}

		// Objects above world y 0 get the panel below them, edges touching. For example, object
		// height 80 and panel height 200 give yToAdd -140, with the arrow at UpY flipped
		// vertically. Other objects get the panel above, with the arrow at DownY.
		if (nowShowObject.transform.position.y>0)
		{
			yToAdd = -0.5f*(downHeight+GetComponent<UISprite>().height);
			arrowYToSet = UpY;
			arrowYScaleToSet = -1f;
		}
		else
		{
			yToAdd = 0.5f*(downHeight+GetComponent<UISprite>().height);
			arrowYToSet = DownY;
			arrowYScaleToSet = 1f;
		}

		// The offsets are in UI units and are scaled into world space before they are added to the
		// object's position.
		transform.position = nowShowObject.transform.position + new Vector3(xToAdd*GameObject.Find("UI Root").transform.localScale.x,
		                       																yToAdd*GameObject.Find("UI Root").transform.localScale.x, 0f);
		itemArrow.transform.localPosition = new Vector3(arrowXToSet,arrowYToSet,0);
		itemArrow.transform.localScale = new Vector3(arrowXScaleToSet,arrowYScaleToSet,0);
	}

	/// <summary>
	/// Clearing the selection makes the next Update call DisableDescribe.
	/// </summary>
	void OnPress ()
	{
		GameController.selectedObject = null;
	}

	/// <summary>
	/// Fades out the panel and the mask and empties every label. Setting nowShowObject to null
	/// makes the next selection count as new in Update unless Update reassigns it straight away.
	/// </summary>
	void DisableDescribe()
	{
		GetComponent<TweenAlpha>().PlayReverse();
		nowShowObject = null;
		nameText.text = string.Empty;
		typeText.text = string.Empty;
		weightText.text = string.Empty;
		describeText.text = string.Empty;
		detailText.text = string.Empty;
		rotText.text = string.Empty;

		blackAnim.PlayReverse();
	}

	/// <summary>
	/// Fills the labels for the numeric item ID in nowShowObject's name. It reads weaponDate,
	/// foodDate or partDate by range and builds upgrade text for IDs of 600 and above. Labels a
	/// kind does not use stay empty because all of them are cleared first.
	/// </summary>
	void SetItemDescribe()
	{
		int itemID = int.Parse(nowShowObject.name);
		nameText.text = string.Empty;
		typeText.text = string.Empty;
		weightText.text = string.Empty;
		describeText.text = string.Empty;
		detailText.text = string.Empty;
		rotText.text = string.Empty;
		if (itemID >= 0 && itemID <= 199)
		{
			nameText.text = LTLocalization.GetText(gameController.weaponDate[itemID].name);
			typeText.text = LTLocalization.GetText("装备");
			weightText.text = LTLocalization.GetText("重量")+gameController.weaponDate[itemID].weight.ToString();
			// equipType 0 shows damage range, hit and weaponSpeed. Any other type shows mainMinNum
			// to mainMaxNum under a different label.
			if (gameController.weaponDate[itemID].equipType==0)
			{
				describeText.text = LTLocalization.GetText("伤害")+": "+gameController.weaponDate[itemID].mainMinNum.ToString()+"-"+gameController.weaponDate[itemID].mainMaxNum.ToString()
					+"    "+LTLocalization.GetText("命中")+": "+gameController.weaponDate[itemID].sideNum.ToString()
						+"\n"+LTLocalization.GetText("主属性")+": ";
				// mainAttriEff 0, 1 or 2 appends one or both attribute names wrapped in NGUI
				// colour tags, where [-] closes the colour. Other values append no attribute name.
				if (gameController.weaponDate[itemID].mainAttriEff==0)
				{
					describeText.text+="[FF0000]"+LTLocalization.GetText("力量")+"[-]";
				}
				else if (gameController.weaponDate[itemID].mainAttriEff==1)
				{
					describeText.text+="[00FF00]"+LTLocalization.GetText("敏捷")+"[-]";
				}
				else if (gameController.weaponDate[itemID].mainAttriEff==2)
				{
					describeText.text+="[FF0000]"+LTLocalization.GetText("力量")+"[-]&[00FF00]"+LTLocalization.GetText("敏捷")+"[-]";
				}
				describeText.text += "   "+LTLocalization.GetText("速度")+": "+gameController.weaponDate[itemID].weaponSpeed.ToString();
			}
			else
			{
				describeText.text = LTLocalization.GetText("护甲")+": "+gameController.weaponDate[itemID].mainMinNum.ToString()
					+" - "+gameController.weaponDate[itemID].mainMaxNum.ToString();

				if (gameController.weaponDate[itemID].equipType==3)
				{
					// equipType 3 adds five percent per sideNum point, so sideNum 2 shows +10%.
					describeText.text += "\n"+LTLocalization.GetText("移速")+"+"+(5*gameController.weaponDate[itemID].sideNum).ToString()+"%";
				}
			}
			detailText.text =  LTLocalization.GetText(gameController.weaponDate[itemID].detail);
		}
		else if (itemID>=200 && itemID<=399)
		{
			nameText.text =  LTLocalization.GetText(gameController.foodDate[itemID-200].name);
			typeText.text =  LTLocalization.GetText("食品");
			weightText.text = LTLocalization.GetText("重量")+gameController.foodDate[itemID-200].weight.ToString();
			detailText.text =  LTLocalization.GetText(gameController.foodDate[itemID-200].detail);
			describeText.text=string.Empty;

			// Effects are joined as they are found: food and water share a line, HP starts a new
			// line if either came before, and mood follows on that line. Negative values print
			// their own minus sign, while positive ones get a '+'. For example, gainFood 10,
			// gainWater 0 and gainHp -5 give the food entry with +10, a newline, then the HP entry
			// with -5.
			if (gameController.foodDate[itemID-200].gainFood!=0)
			{
				if (gameController.foodDate[itemID-200].gainFood<0)
				{
					describeText.text+= LTLocalization.GetText("食物")+gameController.foodDate[itemID-200].gainFood;
				}
				else
				{
					describeText.text+= LTLocalization.GetText("食物")+"+"+gameController.foodDate[itemID-200].gainFood;
				}
			}
			if (gameController.foodDate[itemID-200].gainWater!=0)
			{
				if (gameController.foodDate[itemID-200].gainFood!=0)
				{
					describeText.text+="   ";
				}
				if (gameController.foodDate[itemID-200].gainWater<0)
				{
					describeText.text+= LTLocalization.GetText("水分")+gameController.foodDate[itemID-200].gainWater;
				}
				else
				{
					describeText.text+= LTLocalization.GetText("水分")+"+"+gameController.foodDate[itemID-200].gainWater;
				}
			}
			if (gameController.foodDate[itemID-200].gainHp!=0)
			{
				if (gameController.foodDate[itemID-200].gainFood!=0 || gameController.foodDate[itemID-200].gainWater!=0)
				{
					describeText.text+="\n";
				}
				if (gameController.foodDate[itemID-200].gainHp<0)
				{
					describeText.text+= LTLocalization.GetText("生命")+gameController.foodDate[itemID-200].gainHp;
				}
				else
				{
					describeText.text+= LTLocalization.GetText("生命")+"+"+gameController.foodDate[itemID-200].gainHp;
				}
			}
			if (gameController.foodDate[itemID-200].gainMood!=0)
			{
				if (gameController.foodDate[itemID-200].gainFood!=0 || gameController.foodDate[itemID-200].gainWater!=0 || gameController.foodDate[itemID-200].gainHp!=0)
				{
					describeText.text+="   ";
				}
				if (gameController.foodDate[itemID-200].gainMood<0)
				{
					describeText.text+= LTLocalization.GetText("心情")+gameController.foodDate[itemID-200].gainMood;
				}
				else
				{
					describeText.text+= LTLocalization.GetText("心情")+"+"+gameController.foodDate[itemID-200].gainMood;
				}
			}
			// The two cure flags share one line when both are set.
			if (gameController.foodDate[itemID-200].cureBadBuff)
			{
				describeText.text+= "\n"+LTLocalization.GetText("治愈伤口");
			}
			if (gameController.foodDate[itemID - 200].cureBleedBuff)
			{
				if (gameController.foodDate[itemID - 200].cureBadBuff)
				{
					describeText.text+= "  ";
				}
				else
				{
					describeText.text+= "\n";
				}
				describeText.text+= LTLocalization.GetText("治愈流血");
			}
			// A non-zero addBuffID indexes the player's buffInfos for the buff name, followed by
			// buffTime and "s".
			if (gameController.foodDate[itemID-200].addBuffID!=0)
			{
				describeText.text+= "\n"+LTLocalization.GetText(gameController.player.GetComponent<Player>().buffInfos[gameController.foodDate[itemID-200].addBuffID].name)+gameController.foodDate[itemID-200].buffTime.ToString()+"s";
			}
			// Rot counts appear only for perishable food on SimpleItem objects. Recipe entries,
			// never-rotting food and other objects leave rotText empty.
			if (gameController.foodDate[itemID-200].unRotten)
			{
				describeText.text+= "\n"+LTLocalization.GetText("永不腐烂");
				rotText.text = string.Empty;
			}
			else if (nowShowObject.GetComponent<CraftItemUI>()!=null)
			{
				rotText.text = string.Empty;
			}
			else if (nowShowObject.CompareTag("SimpleItem"))
			{
				// Shows how many units of this food are near rotting, and nothing when the count
				// is zero.
				int rotNum = gameController.player.GetComponent<Player>().GetFoodAlmostRotNum(itemID);
				if (rotNum > 0)
				{
					rotText.text = rotNum.ToString()+" "+LTLocalization.GetText("个接近腐烂");
				}
				else
				{
					rotText.text = string.Empty;
				}
			}
			else
			{
				rotText.text = string.Empty;
			}
		}
		else if (itemID>=400 && itemID<=599)
		{
			nameText.text =  LTLocalization.GetText(gameController.partDate[itemID-400].name);
			if (gameController.partDate[itemID-400].isToy)
			{
				typeText.text =  LTLocalization.GetText("玩具");
			}
			else
			{
				typeText.text =  LTLocalization.GetText("材料");
			}
			weightText.text = LTLocalization.GetText("重量")+gameController.partDate[itemID-400].weight.ToString();
			detailText.text =  LTLocalization.GetText(gameController.partDate[itemID-400].detail);

			// IDs 426 and 427 have fixed descriptions, other toys share one text, and all
			// remaining parts leave describeText empty.
			if (itemID == 426)
			{
				describeText.text=LTLocalization.GetText("撬锁时自动使用，增加成功概率");
			}
			else if (itemID==427)
			{
				describeText.text=LTLocalization.GetText("放置后可以减缓叛军前进速度");
			}
			else if (gameController.partDate[itemID-400].isToy)
			{
				describeText.text=LTLocalization.GetText("心情上限+1\\n可以拆解为随机零件").Replace("\\n","\n");
			}
		}
		else if (itemID>=600)
		{
			typeText.text =  LTLocalization.GetText("升级");
			// IDs from 600 up encode upgrades in groups of four: (id-600)%4 picks the kind and
			// 1+(id-600)/4 the level. For example, 605 gives kind 1 at level 2.
			switch ((itemID-600)%4)
			{
				case 0:
				{
					describeText.text= LTLocalization.GetText("增加负重，提升移动速度");
					nameText.text= LTLocalization.GetText("等级")+(1+(itemID-600)/4).ToString()+" "+LTLocalization.GetText("板车");
				}
					break;
				case 1:
				{
					describeText.text= LTLocalization.GetText("增加食物配方，提升下雨时收集水分的速率");
					nameText.text= LTLocalization.GetText("等级")+(1+(itemID-600)/4).ToString()+" "+LTLocalization.GetText("厨具");
				}
					break;
				case 2:
				{
					describeText.text= LTLocalization.GetText("增加装备和零件配方，以及拆解效率");
					nameText.text= LTLocalization.GetText("等级")+(1+(itemID-600)/4).ToString()+" "+LTLocalization.GetText("车间");
				}
					break;
				case 3:
				{
					describeText.text= LTLocalization.GetText("增加夜间舒适以及命中率");
					nameText.text= LTLocalization.GetText("等级")+(1+(itemID-600)/4).ToString()+" "+LTLocalization.GetText("火把");
				}
					break;
			}
		}
	}
}
