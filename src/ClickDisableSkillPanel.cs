/*
 * Hides this object's parent when NGUI sends it an OnClick.
 */
using UnityEngine;

public class ClickDisableSkillPanel : MonoBehaviour {

    void OnClick()
    {
        transform.parent.gameObject.SetActive(false);
    }
}
