/*
 * Rebuilds a localized credits label every frame and shows one of two objects based on the saved
 * language. Three listed channels hide both objects.
 */
using UnityEngine;
using PELTARO;

public class NotChineseInfoCreater : MonoBehaviour {
	public GameObject chineseSpeObj;
	public GameObject notChineseObj;
	void Update () {
		// Rebuilt every frame before branching, so the contact line appended below never piles up.
		GetComponent<UILabel>().text = LTLocalization.GetText("制作") + "\n" + LTLocalization.GetText("皮皮糖工作室") + "\n\n" + LTLocalization.GetText("发行") + "\n" + LTLocalization.GetText("椰岛游戏");

		if(GameChannelManager.currentChannel == GameChannel.UC
		   || GameChannelManager.currentChannel == GameChannel.OPPO
		   || GameChannelManager.currentChannel == GameChannel.DownJoy){
			chineseSpeObj.SetActive(false);
			notChineseObj.SetActive(false);
			return;
		}

		if (PlayerPrefs.GetString ("Language") == "CN") {
			chineseSpeObj.SetActive(true);
			notChineseObj.SetActive(false);
		} else {
			GetComponent<UILabel>().text += "\n\n" + LTLocalization.GetText("邮箱") + "\ncontact@studio.example";
			chineseSpeObj.SetActive(false);
			notChineseObj.SetActive(true);
		}
	}

}
