/*
 * Counts down to a rating prompt armed by StartAskForRate. The prompt is skipped once the user has
 * confirmed rating, and on the UC, OPPO and DownJoy channels. The timer only advances while the
 * GameController's stuffUI is inactive or fully transparent. On expiry it launches in-game rating
 * if the platform supports it, and otherwise toggles the rate menu, which pauses time while shown.
 */
using UnityEngine;
using PELTARO;

public class RateManager : MonoBehaviour {

	public GameObject rateMenu;
	public float callRateTime;
	private float leftTime;
	
	void Update () 
	{
		if(leftTime > 0)
		{
			if(!GetComponent<GameController>().stuffUI.activeInHierarchy || GetComponent<GameController>().stuffUI.GetComponent<UIPanel>().alpha == 0)
			{
				leftTime -= Time.deltaTime;
				if(leftTime <= 0)
				{
					AskForRate();
				}
			}
		}
	}
	
	public void StartAskForRate()
	{
		// GetInt returns 0 for a missing key, so the prompt is armed until SureJumpRate stores 1.
		if(PlayerPrefs.GetInt("SureJumpRated") == 0)
		{
				if(GameChannelManager.currentChannel != GameChannel.UC && GameChannelManager.currentChannel != GameChannel.OPPO && GameChannelManager.currentChannel != GameChannel.DownJoy)
				{
				leftTime = callRateTime;
				}
		}	
	}
	
	void AskForRate()
	{			
		if(PELTARORatingInterface.IsSupportingInGameRating())
		{
			PELTARORatingInterface.LaunchInGameRating();
		}
		else
		{
			ShowRateMenu();
		}
	}
	
	public void ShowRateMenu()
	{

		// Toggles visibility, and the time scale follows it: 0 while the menu is open, 1 once it
		// is closed.
		NGUITools.SetActive(rateMenu,!rateMenu.activeInHierarchy);
		if(rateMenu.activeInHierarchy)
		{
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = 1;
		}
	}
	
	public void SureJumpRate()
	{
		PELTARORatingInterface.LaunchRating();
		// Recording this makes later StartAskForRate calls do nothing.
		PlayerPrefs.SetInt("SureJumpRated", 1);
		ShowRateMenu();

	}
}
