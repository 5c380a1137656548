/*
 * On press, hides the parent and tells the tagged GameController to StopPaperInfo.
 */
using UnityEngine;

public class ClosePostCard : MonoBehaviour {

    void OnPress()
    {
        transform.parent.gameObject.SetActive(false);
        GameObject.FindGameObjectWithTag("GameController").SendMessage("StopPaperInfo");
    }
}
