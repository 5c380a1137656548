/*
 * Sets up a point the player can meet on the map. For points with an enabled box collider and the
 * EventPoint tag, start localizes the text, adds a marker icon unless a Door is present, and
 * nudges the odds of choices that affect an attribute. Any point with a nonzero maximum then
 * builds littleEventList from the first, middle and last ID pools. Each frame the icon sprite
 * follows the NPC's state.
 */
using UnityEngine;
using System.Collections.Generic;


public class EventPointData : MonoBehaviour {//对事件的详细

	public bool forceStop; //表示是否强制停止玩家而开始该点事件
	public string meetFuc; //玩家在此点触发的行为
	public string meetPlayerSpeak;//玩家看到该点后主动的语言表达
	public string eventName;
	public string[] baseDescribe;//对该事件点的描述
	public EventChoice[] eventChoices; //所有该点可供选择的选项
	public bool noPass;//表示是否为路障，无法通过
	public int minRandomLittleEventNum; //随机给出步骤的最少数量
	public int maxRandomLittleEventNum;//随机给出步骤的最大数量

	public List<int> firstRandomLittleEventID;
	public List<int> middleRandomLittleEventID;
	public List<int> lastRandomLittleEventID;
	
	public int[] littleEventList; //点出现后具体的步骤
	public bool haveIndoorScene;//是否有室内场景
	public int indoorSceneID;//室内场景ID
	public int meetAddBuff;//随缘遇到的对玩家的buff影响
	public int meetBuffTime;//该影响的持续时间
	public GameObject eventIcon;

	// Use this for initialization
	void Start () {
		
		if (GetComponent<BoxCollider> () != null && GetComponent<BoxCollider> ().enabled == true && CompareTag ("EventPoint")) {
			// The 路标 name is kept as stored and not looked up.
			if(eventName!="路标"){
				eventName = LTLocalization.GetText(eventName);
			}
			
			if (baseDescribe.Length > 0) {
				for(int i=0;i<baseDescribe.Length;i++){
					baseDescribe[i] = LTLocalization.GetText(baseDescribe[i]);
				}
			}
			
			if (eventChoices.Length > 0) {
				for(int i=0;i<	eventChoices.Length;i++){
					eventChoices[i].choiceText = LTLocalization.GetText(eventChoices[i].choiceText);
					if(eventChoices[i].choiceDescribe!=string.Empty){
						eventChoices[i].choiceDescribe = LTLocalization.GetText(eventChoices[i].choiceDescribe);
					}
				}
			}

			if(GetComponent<Door>()==null){
				GameObject eventPointIcon = NGUITools.AddChild(gameObject,Resources.Load("EventIcon") as GameObject);
				eventPointIcon.GetComponent<UISprite>().depth = 999;
				// A centred sprite takes the icon at its origin; any other pivot lifts it by half
				// the sprite height, and an EventIconPos child overrides both.
				if(GetComponent<UISprite>().pivot==UIWidget.Pivot.Center){
					eventPointIcon.transform.localPosition = new Vector3(0f,0f,0f);
				}else{
					eventPointIcon.transform.localPosition =new Vector3(0f,GetComponent<UISprite>().height*0.5f,0f);
				}

				if(transform.FindChild("EventIconPos")!=null){
					eventPointIcon.GetComponent<UISprite>().transform.localPosition = transform.FindChild("EventIconPos").localPosition;
				}
				if(GetComponent<NPC>()!=null && GetComponent<NPC>().startDead==false){
					if(GetComponent<NPC>().isEnemy){
						eventPointIcon.GetComponent<UISprite>().spriteName = "战斗";
					}else{
						eventPointIcon.GetComponent<UISprite>().spriteName="对话底";
						eventPointIcon.GetComponent<DotAnim>().enabled =true;
					}
				}else{
					eventPointIcon.GetComponent<UISprite>().spriteName ="放大镜";
				}
				eventPointIcon.GetComponent<UISprite>().MakePixelPerfect();
				eventPointIcon.GetComponent<UISprite>().alpha = 0.8f;
				eventIcon = eventPointIcon;
			}

			for(int i=0;i<eventChoices.Length;i++){
				if(eventChoices[i].effectAttri!=Attributes.None){
					// Integer Random.Range excludes the top, so baseChance moves by -7 to 3 and
					// effectRate by -1 to 1; this runs only for choices tied to an attribute.
					eventChoices[i].baseChance += Random.Range(-7,4);
					eventChoices[i].effectRate += Random.Range(-1 ,2);
				}
			}
		}
		if(maxRandomLittleEventNum!=0){
			// Step count is drawn from min to max inclusive; e.g. min 2, max 4 rolling 3 fills
			// slot 0 from the first pool, slot 1 from the middle pool and slot 2 from the last. A
			// single step uses only the first pool.
			int randomStepNum = Random.Range(minRandomLittleEventNum,maxRandomLittleEventNum+1);
			littleEventList = new int[randomStepNum];
			for(int i=0;i<randomStepNum;i++){
				if(i==0){
					littleEventList[i] = firstRandomLittleEventID[Random.Range(0,firstRandomLittleEventID.Count)];
				}else if(i==(randomStepNum-1)){
					littleEventList[i] = lastRandomLittleEventID[Random.Range(0,lastRandomLittleEventID.Count)];
				}else{
					littleEventList[i] = middleRandomLittleEventID[Random.Range(0,middleRandomLittleEventID.Count)];
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(eventIcon!=null){
			// Repeats the start-time choice so the icon tracks changes to the NPC's startDead and
			// isEnemy flags.
			if(GetComponent<NPC>()!=null && GetComponent<NPC>().startDead==false){
				if(GetComponent<NPC>().isEnemy){
					eventIcon.GetComponent<UISprite>().spriteName = "战斗";
				}else{
					eventIcon.GetComponent<UISprite>().spriteName="对话底";
					eventIcon.GetComponent<DotAnim>().enabled =true;
				}
			}else{
				eventIcon.GetComponent<UISprite>().spriteName ="放大镜";
			}
		}
	}
}
