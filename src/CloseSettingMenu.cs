/*
 * On click, hides the parent, then sends StopPaperInfo only if an object tagged GameController
 * exists.
 */
using UnityEngine;

public class CloseSettingMenu : MonoBehaviour {

    void OnClick()
    {
        transform.parent.gameObject.SetActive(false);
        if (GameObject.FindGameObjectWithTag("GameController") != null)
        {
            GameObject.FindGameObjectWithTag("GameController").SendMessage("StopPaperInfo");
        }
    }
}
