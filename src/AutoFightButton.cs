/*
 * Each frame, sets the Label from autoFightSetting: 0 shows the manual text, anything else the
 * automatic text.
 */
using UnityEngine;

public class AutoFightButton : MonoBehaviour {

    void Update()
    {
        transform.FindChild("Label").GetComponent<UILabel>().text = PlayerPrefs.GetInt("autoFightSetting") == 0 ? "手动战斗" : "自动战斗";
    }
}
