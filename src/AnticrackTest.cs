/*
 * Unity test behaviour that registers a handler logging each anti-crack state reported, with no
 * init callback, and starts a license check when its on-screen button is pressed.
 */
using PELTARO;
using UnityEngine;

public class AnticrackTest : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	    AnticrackManager.instance.Init(this.Instance_OnCheckResult, null);
	}

    private void Instance_OnCheckResult(AnticrackSDKInfo obj, AnticrackState result, string message)
    {
        Debug.Log(result.ToString());
    }

    void OnGUI()
    {
        if (GUILayout.Button("StartCheck", GUILayout.Width(300), GUILayout.Height(200)))
        {
            AnticrackManager.instance.StartCheck();
        }
        
    }
}
