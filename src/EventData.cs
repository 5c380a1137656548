/*
 * Stores the list of little events, each with its text, choices, an optional NPC and a creation
 * chance, and on start replaces the text of some entries with localized text in place. Only
 * entries 0 to 2, 26 and 29 to 31 are translated; every other entry keeps its text as stored, and
 * the list must hold at least 32 entries or the indexing throws.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


[Serializable]
public class LittleEventData{
	public string littleEventName;
	public string[] baseDescribe;
	public string meetFuc;
	public string meetPlayerSpeak;
	public bool forceStop;
	public EventChoice[] eventChoices;
	public GameObject createNPC;
	public bool isEnemy;
	public float creatChance;
}

public class EventData : MonoBehaviour {

	
	public List<LittleEventData> littleEventData;

	// Use this for initialization
	void Start () {
		for(int i=0;i<3;i++){
			littleEventData[i].littleEventName = LTLocalization.GetText(littleEventData[i].littleEventName);
			for(int ii=0;ii<littleEventData[i].baseDescribe.Length;ii++){
				littleEventData[i].baseDescribe[ii] = LTLocalization.GetText(littleEventData[i].baseDescribe[ii]);
			}
			for(int iii=0;iii<littleEventData[i].eventChoices.Length;iii++){
				littleEventData[i].eventChoices[iii].choiceText = LTLocalization.GetText(littleEventData[i].eventChoices[iii].choiceText);
				// Empty choice descriptions are skipped so no lookup is made for them; choice text
				// is always looked up.
				if(littleEventData[i].eventChoices[iii].choiceDescribe!=string.Empty){
					littleEventData[i].eventChoices[iii].choiceDescribe = LTLocalization.GetText(littleEventData[i].eventChoices[iii].choiceDescribe);
				}
			}
		}
		// Entry 26 gets the same name, description and choice localization as the loops, written
		// out for that single index.
		int index = 26;
		littleEventData[index].littleEventName = LTLocalization.GetText(littleEventData[index].littleEventName);
		for(int ii=0;ii<littleEventData[index].baseDescribe.Length;ii++){
			littleEventData[index].baseDescribe[ii] = LTLocalization.GetText(littleEventData[index].baseDescribe[ii]);
		}
		for(int iii=0;iii<littleEventData[index].eventChoices.Length;iii++){
					littleEventData[index].eventChoices[iii].choiceText = LTLocalization.GetText(littleEventData[index].eventChoices[iii].choiceText);
					if(littleEventData[index].eventChoices[iii].choiceDescribe!=string.Empty){
						littleEventData[index].eventChoices[iii].choiceDescribe = LTLocalization.GetText(littleEventData[index].eventChoices[iii].choiceDescribe);
					}
				}

		// The upper bound 32 is exclusive, so this covers entries 29, 30 and 31.
		for(int i=29;i<32;i++){
			littleEventData[i].littleEventName = LTLocalization.GetText(littleEventData[i].littleEventName);
			for(int ii=0;ii<littleEventData[i].baseDescribe.Length;ii++){
				littleEventData[i].baseDescribe[ii] = LTLocalization.GetText(littleEventData[i].baseDescribe[ii]);
			}
			for(int iii=0;iii<littleEventData[i].eventChoices.Length;iii++){
				littleEventData[i].eventChoices[iii].choiceText = LTLocalization.GetText(littleEventData[i].eventChoices[iii].choiceText);
				if(littleEventData[i].eventChoices[iii].choiceDescribe!=string.Empty){
					littleEventData[i].eventChoices[iii].choiceDescribe = LTLocalization.GetText(littleEventData[i].eventChoices[iii].choiceDescribe);
				}
			}
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
