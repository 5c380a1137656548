/*
 * Only on the PS4 platform setting: after enabling, it saves and then clears the UI selection on
 * the next Update. When the object is disabled, it restores that selection.
 */
using UnityEngine;

public class AutoBlockSelectButton : MonoBehaviour
{
    public GameObject lastSelect;
    public bool saveSelect = false;
    void Awake()
    {
        if (PlayerPrefs.GetString("Platform")!="PS4")
        {
            Destroy(this);
        }
    }
    void Update()
    {
        if (saveSelect)
        {
            saveSelect = false;
            lastSelect = UICamera.selectedObject;
             UICamera.selectedObject = null;
        }
    }
    void OnEnable()
    {
        saveSelect = true;
    }

    void OnDisable()
    {
        UICamera.selectedObject = lastSelect;
 
    }
}
