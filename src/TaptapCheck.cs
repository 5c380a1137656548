using UnityEngine;
using PELTARO;

public class TaptapCheck : MonoBehaviour
{
	void Start()
	{
		AnticrackManager.instance.Init(licenseCallback, null);
		AnticrackManager.instance.StartCheck();
		// On the UC channel the game stays paused until the licence callback reports Valid. Other
		// channels run meanwhile and quit on any non-Valid result.
		if(GameChannelManager.currentChannel == GameChannel.UC)
			Time.timeScale = 0;
	}
	void licenseCallback(AnticrackSDKInfo obj, AnticrackState result, string message) 
	{
		if(result != AnticrackState.Valid)
		{
			if(GameChannelManager.currentChannel != GameChannel.UC) 
				Application.Quit();
		}
		else 
		{
			Time.timeScale = 1;
		}
	}
}
