/*
 * Keeps its GameObject only when the saved Language is CN and destroys it otherwise, including
 * when no language was ever saved.
 */
using UnityEngine;

public class LanguageDifference : MonoBehaviour {

	void Start(){
		if(PlayerPrefs.GetString("Language") != "CN"){
            Destroy(this.gameObject);
        }else {
            this.gameObject.SetActive(true);
        }
    }
}
