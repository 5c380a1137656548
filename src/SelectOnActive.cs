/*
 * Sets NGUI's selected object to one target on enable and another on disable, each only when
 * assigned.
 */
using UnityEngine;

public class SelectOnActive : MonoBehaviour {
    public GameObject onEnable;
    public GameObject onDisable;

	/// <summary>
	/// Runs each time the object is activated.
	/// </summary>
	void OnEnable () {
        if (onEnable!=null){
            UICamera.selectedObject = onEnable;
        }
	}
    void OnDisable()
    {
        if (onDisable != null)
        {
            UICamera.selectedObject = onDisable;
        }
    }
}
