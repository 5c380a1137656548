/*
 * Boot-scene controller. Awake stores build flags and the platform in PlayerPrefs, sets quality,
 * frame rate and the saved volume, flags certain iPhone models, and initializes services and
 * localization. Update then waits for the start image, and on the TapTap channel a logo, to be
 * inactive or fully transparent. It then plays the intro movie and loads the Menu scene.
 */
using UnityEngine;
using PELTARO;
public class StartAnimController : MonoBehaviour {

	public GameObject startImage;
	public bool isCheckVersion;
	public bool isCheatVersion;
	public GameObject taptapLogo;
	public bool NotAutumnVersion;
    public bool NotElevenVersion;
	// Use this for initialization
	void Awake () {
		PlayerPrefs.SetInt ("CheckVersion", isCheckVersion ? 1 : 0);
		PlayerPrefs.SetInt ("CheatVersion", isCheatVersion ? 1 : 0);
		// Platform is always IOS here, so ShowJoyStickIcon removes itself in this build.
		PlayerPrefs.SetString ("Platform", "IOS");
		QualitySettings.SetQualityLevel(0);
		Application.targetFrameRate = 30;
		// The volume is restored only if SettingMenu has saved GameVolume before.
		if (PlayerPrefs.HasKey("GameVolume")) {
			AudioListener.volume = PlayerPrefs.GetFloat("GameVolume");
		}
		// The device model is checked by substring, and the 1/0 flag is stored for later use.
		if (SystemInfo.deviceModel.Contains ("iPhoneX") || SystemInfo.deviceModel.Contains ("iPhone10") || SystemInfo.deviceModel.Contains ("iPhonex")) {
			PlayerPrefs.SetInt("isiPhoneX", 1);
		} else{
			PlayerPrefs.SetInt("isiPhoneX", 0);
		}
        PELTARO.ServiceHelper.Init(DeviceID.GetDeviceID(), string.Empty);

        SingletonMonoBehaviourClass<AnalyticsManager>.instance.Init();
        SingletonMonoBehaviourClass<AnalyticsManager>.instance.StartSession();
        
        SingletonMonoBehaviourClass<SupplementaryManager>.instance.Init();
        // SkyController reads this string and forces "moon1" when it is "true".
        PlayerPrefs.SetString ("NotAutumnVersion", NotAutumnVersion ? "true" : "false");
        PlayerPrefs.SetString ("NotElevenVersion", NotElevenVersion ? "true" : "false");
		LTLocalization.Init ();
		// The start image is shown only for CN. Otherwise it stays inactive and Update moves on
		// straight away.
		if (PlayerPrefs.GetString ("Language") == "CN") {
			startImage.SetActive (true);
		}
	}

	// Update is called once per frame
	void Update () {
		if (!startImage.activeInHierarchy || startImage.GetComponent<UISprite> ().alpha <= 0) {
			// On TapTap, the first frame activates the logo, and later frames wait until its alpha
			// reaches 0.
			if(GameChannelManager.currentChannel == GameChannel.TapTap && !taptapLogo.activeInHierarchy){
				taptapLogo.SetActive(true);
			}else if(GameChannelManager.currentChannel != GameChannel.TapTap || taptapLogo.GetComponent<UISprite>().alpha <= 0){
				// Other channels skip the logo check and go straight to the movie and scene load.
				Handheld.PlayFullScreenMovie("StartAnimTrue.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
				Application.LoadLevel("Menu");		
			}
		}
	}
}
