/*
 * Shows the marker sprite only while the eventMarkSetting preference is 0, the default when unset.
 */
using UnityEngine;

public class EventIcon : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(PlayerPrefs.GetInt("eventMarkSetting")==0){
			GetComponent<UISprite>().enabled = true;
		}else{
			GetComponent<UISprite>().enabled = false;
		}
	}
}
