/*
 * Each frame mirrors one player equipment slot in the UI. It reads the slot's equip ID and hides
 * the slot's collider, sprite, tooltip and icon when the ID is -1. Otherwise it shows them and
 * names the object after the ID; for the weapon slot it also fills in localized damage, hit and
 * speed text from the game controller's weapon table.
 */
using UnityEngine;

public class EquipUI : MonoBehaviour {

	public int equipSlotType; //表示装备什么类型的装备：0武器栏，1头部，2身体前，3身体侧
	int equipID;
	Player player;

	public UILabel weaponName;
	public UILabel weaponDescribe;
	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player").GetComponent<Player> ();
	}
	
	// Update is called once per frame
	void Update () {

		// A slot type outside 0 to 3 keeps the ID from the last frame, starting at 0.
		switch (equipSlotType) {//对于不同的装备栏来说，要调取的equipID也不一样
		case 0:
				equipID = player.weaponEquipID;
				break;
		case 1:
			equipID = player.headEquipID;
			break;
		case 2:
			equipID = player.bodyEquipID;
			break;
		case 3:
			equipID = player.sideEquipID;
			break;
		}

		if (equipID == -1) {//在未对装备进行赋值前，对物品栏及相应组件的默认状态进行声明
			GetComponent<BoxCollider> ().enabled = false;
			GetComponent<UISprite> ().enabled = false;
			GetComponent<ItemIntroduction> ().enabled = false;
			transform.FindChild ("Icon").gameObject.SetActive (false);
			if (equipSlotType == 0) {//只有武器栏有介绍，所以只在武器栏进行赋值
				weaponName.text = string.Empty;//对武器名字的描述赋值为空
				weaponDescribe.text = string.Empty;//对武器信息描述赋值为空
			}	
		} else {
			GetComponent<BoxCollider>().enabled = true;
			GetComponent<UISprite>().enabled = true;
			GetComponent<ItemIntroduction>().enabled = true;
			transform.FindChild("Icon").gameObject.SetActive(true);
			name = equipID.ToString();
			
			if(equipSlotType==0){
				//在武器栏存下相应武器信息的文本
				GameController gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
				weaponName.text = LTLocalization.GetText( gameController.weaponDate[equipID].name);
				// For example min 3, max 7, side 80 and speed 1.5 give damage 3-7 and hit 80 on
				// the first line and speed 1.5 on the second.
				weaponDescribe.text=LTLocalization.GetText("伤害")+":"+"" + gameController.weaponDate[equipID].mainMinNum.ToString() + "-" + gameController.weaponDate[equipID].mainMaxNum.ToString()+"  "+LTLocalization.GetText("命中")+":" + gameController.weaponDate[equipID].sideNum.ToString()+"\n"
						+LTLocalization.GetText("攻速")+":" + gameController.weaponDate[equipID].weaponSpeed.ToString();
			}
		}
	}
}
