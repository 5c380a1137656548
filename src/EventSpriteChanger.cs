/*
 * Rolls a use count for one choice of the sibling EventPointData and shows a sprite numbered by
 * the uses spent.
 */
using UnityEngine;

public class EventSpriteChanger : MonoBehaviour {

	public int selectionNum;
	public int maxLeftTime;
	public int successNum;
	public string spriteNamePre;
	// Use this for initialization
	void Start () {
		GetComponent<EventPointData>().eventChoices[selectionNum].leftTimes =Random.Range(1,maxLeftTime+1);
		successNum = GetComponent<EventPointData>().eventChoices[selectionNum].leftTimes;
	}
	
	// Update is called once per frame
	void Update () {
		// E.g. maxLeftTime 5 and a roll of 2 give sprite suffix 3.
		int lastTime = maxLeftTime-successNum;
		if(GetComponent<UISprite>().spriteName!= spriteNamePre+lastTime){
			GetComponent<UISprite>().spriteName = spriteNamePre+lastTime;
			GetComponent<UISprite>().MakePixelPerfect();
		}
	}
}
