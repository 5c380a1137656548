/*
 * Each frame, fills critBar with critAttackNum out of 100 and enables the button and its scale
 * tween only at 100 or more.
 */
using UnityEngine;

public class CritButtonFuc : MonoBehaviour
{
	public Player player;
	public UISprite critBar;
	
	// Update is called once per frame
	void Update ()
	{
		critBar.fillAmount = Mathf.Clamp(player.critAttackNum / 100f,0,1);

		if(player.critAttackNum < 100)
		{
			GetComponent<UIButton>().isEnabled = false;
			GetComponent<TweenScale>().enabled = false;
		}
		else
		{
			GetComponent<UIButton>().isEnabled = true;
			GetComponent<TweenScale>().enabled = true;
		}
	}
}
