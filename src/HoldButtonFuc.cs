/*
 * Repeats an interaction while this button is held. The cover sprite fills over the hold time,
 * each full fill calls InteractButtonClicked, and each repeat needs less time, down to
 * minHoldTime.
 */
using UnityEngine;

public class HoldButtonFuc : MonoBehaviour {

	public GameController	gameController;

	public UISprite cover;

	public bool nowPressed;
	
	public float startHoldTime;
	public float minHoldTime;
	public float reduceHoldTime;

	private float needHoldTime;
	private float nowHoldTime;

	// Use this for initialization
	void Start () {
		needHoldTime = startHoldTime;
	}
	
	// Update is called once per frame
	void Update () {
		if(UICamera.hoveredObject != this.gameObject){
			nowPressed = false;
		}
		if(nowPressed){
			nowHoldTime += RealTime.deltaTime;
			cover.fillAmount = nowHoldTime/needHoldTime;
			if(nowHoldTime >= needHoldTime){
				gameController.InteractButtonClicked(this.gameObject);
				
				nowHoldTime	=	0.0f;
				// With a start of 1, a reduction of 0.2 and a minimum of 0.3, the waits run 1,
				// 0.8, 0.6, 0.4, 0.3, 0.3.
				needHoldTime	=	Mathf.Max(minHoldTime,needHoldTime-reduceHoldTime);
			}
		}
		else{
			needHoldTime	=	startHoldTime;
			nowHoldTime = 0.0f;
			cover.fillAmount = 0.0f;
		}
	}
	
	void OnPress(bool bpress){
		if(bpress){
			nowPressed = true;
		}
		else{
			nowPressed = false;
		}
	}
}
