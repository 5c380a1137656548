/*
 * Drops footprint sprites where the character stands. PrintFootstep parents a print under the next
 * background when that is active, and otherwise under the room controller. It mirrors the print
 * for an NPC turned 180 degrees and plays one of six footstep sounds. Outdoors it also leaves a
 * sand patch tinted to the current background colour.
 */
using UnityEngine;

public class FootStepPrinter : MonoBehaviour {

	public GameObject footstepPrefab;

	public bool isAnimal;

	public GameObject[] rightFootstepPoint;
	public GameObject[] leftFootstepPoint;

	float yPosShift;

	GameController gameController;

	GameObject stepSandPrefab;

	// Use this for initialization
	void Start () {
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		// Small upward offset shared by the print and the sand patch.
		yPosShift = 0.005f;
		stepSandPrefab =Resources.Load("StepSand") as GameObject;
	}
	
	void Update () {
	}

	void PrintFootstep(bool isRightFootstep){
		if (gameController.backGroundNext [0].activeInHierarchy) {
						GameObject print = NGUITools.AddChild (gameController.backGroundNext [0], footstepPrefab); 
						if(isAnimal){
							print.GetComponent<UISprite>().spriteName = "FootStepAnimal";
						}
						print.GetComponent<UISprite>().MakePixelPerfect();

						print.transform.position = transform.position + new Vector3 (0f, yPosShift, 0f);
						if(GetComponent<NPC>()!=null){
							// A local rotation of exactly 180 degrees around Y flips the print
							// with x scale -1; any other rotation leaves it at 1.
							print.transform.localScale = new Vector3(GetComponent<NPC>().skeletonAnimation.transform.localRotation==Quaternion.Euler(0f,180f,0f)?-1:1 ,1f,1f);
						}
		} else {
						GameObject print = NGUITools.AddChild (gameController.roomController.gameObject, footstepPrefab);
						if (isAnimal) {
								print.GetComponent<UISprite> ().spriteName = "FootStepAnimal";
						}
						print.GetComponent<UISprite> ().MakePixelPerfect ();
			
						print.transform.position = transform.position + new Vector3 (0f, yPosShift, 0f);
						if (GetComponent<NPC> () != null) {
								print.transform.localScale = new Vector3 (GetComponent<NPC> ().skeletonAnimation.transform.localRotation == Quaternion.Euler (0f, 180f, 0f) ? -1 : 1, 1f, 1f);
						}
				}
			// Random.Range(1, 7) on integers gives 1 to 6, so foot_01 to foot_06 play at half
			// volume.
			NGUITools.PlaySound(Resources.Load("Sound/FootStep/foot_0"+Random.Range(1,7)) as AudioClip,0.5f);

		if(!gameController.isIndoor){
			CreateStepSand();
		}
	}

	void CreateStepSand(){
		GameObject stepSand = NGUITools.AddChild(gameController.pickUps,stepSandPrefab);
		stepSand.transform.position = transform.position + new Vector3 (0f, yPosShift, 0f);
		stepSand.GetComponent<UISprite> ().color = gameController.backGroundNow[0].GetComponent<UISprite>().color;
	}
}
