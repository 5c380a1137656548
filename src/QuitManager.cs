/*
 * Back-key handler that survives scene loads. Escape pressed while no object tagged Close exists
 * counts as a quit click, and a second press within clearTime seconds quits the app. On the OPPO
 * channel it calls UnInit on the IAPManager singleton instead. While a click is pending, a quit
 * message is spawned under UI Root, and it is destroyed when the counter resets. Awake also routes
 * the SDK exit handler to Application.Quit.
 */
using UnityEngine;
using PELTARO;

public class QuitManager : MonoBehaviour {

	private int quitClickTime = 0;
	public float clearTime;
	private GameObject sureText;
	private float clearTimeLeft = 0;
	public GameObject quitMessagePrefab;
	public GameObject quitMessage;
	// Use this for initialization
	
	void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
		SingletonMonoBehaviourClass<CISUCAnticrackHandler>.instance.sdkExitHandler = delegate {
						Application.Quit();		
					};
	}
	
	void Start() {
		DontDestroyOnLoad(this.gameObject);
	}
	
	void OnEnable() {
		DontDestroyOnLoad(this.gameObject);
	}
	
	
	void Update () {
		if(clearTimeLeft > 0)
		{
			clearTimeLeft -= Time.deltaTime;
			// For example, clearTime 2 gives a two-second window for the second press before the
			// count returns to zero.
			if(clearTimeLeft < 0)
			{
				clearTimeLeft = 0;
				quitClickTime = 0;
			}
		}
  
		if (Input.GetKeyDown(KeyCode.Escape) && GameObject.FindGameObjectsWithTag("Close").Length == 0) 
		{
			if(GameChannelManager.currentChannel == GameChannel.OPPO)
			{
				SingletonMonoBehaviourClass<IAPManager>.instance.UnInit();
			}
			else
			{
				quitClickTime += 1;
				clearTimeLeft = clearTime;				
				if(quitClickTime > 1)
				{
				    Application.Quit();
				}
			}		
		}
		
		if(quitClickTime > 0)
		{
			if(quitMessage == null)
			{
				quitMessage = NGUITools.AddChild(GameObject.Find("UI Root"),quitMessagePrefab);			

				if(GameObject.Find("UICamera")!=null)
				{
					quitMessage.layer = 0;
				}

			}
		}
		else
		{
			if(quitMessage != null)
			{
				Destroy(quitMessage);
			}
		}
	
	}
}
