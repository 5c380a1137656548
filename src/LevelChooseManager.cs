/*
 * Provides a debug panel for choosing a start level and toggling cheats, and writes both choices
 * into the shared NewGameData. The panel is removed unless the CheatVersion pref is nonzero.
 */
using UnityEngine;

public class LevelChooseManager : MonoBehaviour {

	public NewGameData newGameData;

	public UILabel cheatLabel;
	// Use this for initialization
	void Start () {
		if(PlayerPrefs.GetInt("CheatVersion") == 0){
			Destroy(this.gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
		cheatLabel.text = "作弊:" + (newGameData.cheatOpen? "开" : "关");
	}

    public void LevelButtonClicked(GameObject clickedButton)
    {
		// A level is recorded only when the toggle is switched on, and it is parsed from the
		// button's name, so a non-numeric name makes int.Parse throw.
		if (UIToggle.current.value) 
		{
			newGameData.jumpLevel = int.Parse(clickedButton.name);
		}
    }

	public void CheatAddButtonClicked(){
		newGameData.cheatOpen = !newGameData.cheatOpen;
	}

}
