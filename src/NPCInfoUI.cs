/*
 * Sizes the HP bar from whichever character set showTarget this frame, then clears showTarget. A
 * trailing bar shrinks toward the HP bar.
 */
using UnityEngine;

public class NPCInfoUI : MonoBehaviour {
	public NPC showTarget;
	public UISprite hpBar;
	int barFullWidth;
	public UISprite hpDownBar;
	float downNum;
	void Start () {
		barFullWidth = hpBar.GetComponent<UISprite> ().width;
	}

	void Update () {
		if (showTarget != null) {
			hpBar.width = (int)(barFullWidth * (showTarget.hp / showTarget.maxHp));
			if(hpDownBar.width > hpBar.width){
				// Shrinks at least 10 px/s, or twice the gap; a 40 px gap drains at 80 px/s.
				downNum += Time.deltaTime * Mathf.Max(10, 2*(hpDownBar.width - hpBar.width));
				while(downNum >= 1){
					downNum -= 1f;
					hpDownBar.width -= 1;
				}
			}else{
				downNum = 0;
				hpDownBar.width = hpBar.width;
			}
			showTarget = null;
		}
	}
}
