/*
 * Sample component that initializes the supplementary manager on Start. OpenPicLibrary opens an
 * image browser and logs the returned message as a file path on "OK", or as an error otherwise.
 */
using UnityEngine;
using PELTARO;

public class SupplementarySample : MonoBehaviour {
    
	// Use this for initialization
	void Start () {
        SingletonMonoBehaviourClass<SupplementaryManager>.instance.Init(null,null);
	}
	
	// Update is called once per frame
	void Update () {
	  	
	}

    public void OpenPicLibrary()
    {
        // The texture and orientation arguments of the callback are ignored.
        SupplementaryManager.BrowseImage((result, message, tex2d, ori) =>
        {
            if(result== "OK")
            {
                Debug.Log("File path:" + message);
            }
            else
            {
                Debug.Log("Error:" + message);
            }
            
        });
    }

}
