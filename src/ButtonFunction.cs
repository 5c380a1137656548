/*
 * On click, toggles target's active state and, when haveAnim is set, restarts its TweenAlpha even
 * while hiding. Does nothing without a target.
 */
using UnityEngine;

public class ButtonFunction : MonoBehaviour
{
    public GameObject target;
    public bool haveAnim;
    void OnClick()
    {
        if (target != null) { NGUITools.SetActive(target, !target.activeInHierarchy); if (haveAnim) { target.GetComponent<TweenAlpha>().ResetToBeginning(); target.GetComponent<TweenAlpha>().PlayForward(); } }
    }

}
