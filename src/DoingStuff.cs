/*
 * Runs a progress timer: while totalTime is above zero, each frame draws the label, bar, percent
 * and clock from passedTime, then advances it. On reaching totalTime it resets both values, hides
 * the panel, and sends StuffDone followed by the finishFuc method name to the GameController
 * object.
 */
using UnityEngine;

public class DoingStuff : MonoBehaviour
{
	public string stuffName;
	public float totalTime;
	public float passedTime;
	public string finishFuc;

	public UILabel stuffText;
	public GameObject timeBar;
	public UILabel timePercentText;
	public GameObject itemIcon;

	private GameObject gameController;

	public GameObject minuteHand;
	public UISprite timeNum;
	
	private int barFullWidth;
	
	void Awake()
	{
		gameController = GameObject.FindGameObjectWithTag("GameController");

		barFullWidth = timeBar.GetComponent<UISprite>().width;
	}

	void Update()
	{
		if(totalTime > 0)
		{
			if(PlayerPrefs.GetString("Language") == "CN")
			{
				stuffText.text = LTLocalization.GetText(stuffName) + LTLocalization.GetText("中");
			}
			else
			{
				stuffText.text = string.Empty;
			}
			// Drawn before passedTime advances, so the display lags by one frame; with totalTime 4
			// and passedTime 1, the bar is a quarter wide and the hand sits at -90 degrees.
			timeBar.GetComponent<UISprite>().width = (int)(barFullWidth * (passedTime / totalTime));
			timePercentText.text =  ((int)(passedTime * 100 / totalTime)).ToString() + "%";

			timeNum.fillAmount = passedTime / totalTime;
			minuteHand.transform.localEulerAngles = new Vector3(0, 0, -360f * passedTime / totalTime);

			passedTime += Time.deltaTime;

			if(passedTime >= totalTime)
			{
				passedTime = 0;
				totalTime = 0;
				GetComponent<UIPanel>().alpha = 0;
				gameController.SendMessage("StuffDone");
				gameController.SendMessage(finishFuc);
			}
		}
	}
}
