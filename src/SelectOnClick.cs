using UnityEngine;

/// <summary>
/// On the PS4 platform setting, a click sets NGUI's selected object to the assigned target.
/// </summary>
public class SelectOnClick : MonoBehaviour
{
    public GameObject onClick;

    void Awake(){
        if (PlayerPrefs.GetString("Platform") != "PS4"){
            // The component removes itself on any other platform.
            Destroy(this);
        }
    }
    void OnClick() {
        if (onClick != null) {
            UICamera.selectedObject = onClick;
        }
    }
}
