/*
 * Plays a scripted dialogue with the current event NPC, consuming its NPCSpeTalks list one entry
 * per step. Each step shows the line on the player's or the NPC's side and swaps faces and tweens.
 * A step can also send a named message to the GameController and report a finished big event.
 * Steps come from OnEnable, clicks or a timed skip. After the last entry is shown, the next step
 * closes the panel and restores the flags and the time scale.
 */
using UnityEngine;

public class VerySpeTalk : MonoBehaviour {

	public GameObject face1;
	public GameObject face2;

	public GameObject talkText1;
	public GameObject talkText2;

	private GameController gameController;

	/// <summary>
	/// Set once the last entry has been shown, so the following NextTalk closes the panel instead
	/// of showing more.
	/// </summary>
	private bool talkEnded;
	/// <summary>
	/// The first line of a session skips the typewriter reset.
	/// </summary>
	private bool firstTalk;
	private bool skiping;
	private float skipTimeCount;
	
	// Use this for initialization
	void Awake () {
		gameController = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController> ();
		talkEnded = false;
	}

	void OnEnable () {
		talkEnded = false;
		firstTalk = true;
		// Base NPC face; later lines append a mood to this name.
		face2.GetComponent<UISprite> ().spriteName = gameController.nowEventObject.GetComponent<NPC> ().NPCName;
		face2.GetComponent<UISprite> ().MakePixelPerfect ();
		NextTalk ();
	}
	// Update is called once per frame
	void Update () {
		// Skipping advances one line every 0.1 s on the RealTime clock, and pauses while endGameUI
		// is active.
		if (skiping && !gameController.endGameUI.activeInHierarchy) {			
			skipTimeCount -= RealTime.deltaTime;
			if (skipTimeCount < 0f) {
				skipTimeCount = 0.1f;
				NextTalk ();
			}
		}
	}

	void NextTalk () {
		// Closing path: clears the talk flags, hides the no-go icon unless the NPC or a fight
		// forbids it, and resets time scale and skip mode.
		if (talkEnded) {
			gameController.speTalkingContinuing = false;
			if (!gameController.nowEventObject.GetComponent<NPC> ().cantGoAfterSpeTalk && !gameController.fighting) {
				gameController.noGoIcon.SetActive (false);	
			}
			gameController.nowEventObject.GetComponent<NPC> ().verySpeTalk = false;
			this.gameObject.SetActive (false);
			Time.timeScale = 1f;
			skiping = false;
			return;
		}
		GameObject tmpNPCObject = gameController.nowEventObject;
		if (tmpNPCObject.GetComponent<NPC> ().NPCSpeTalks.Count > 0) {
			// An entry with empty text leaves the display unchanged but still runs its message and
			// event steps.
			if (tmpNPCObject.GetComponent<NPC> ().NPCSpeTalks [0].speTalkText != string.Empty) {
				if (tmpNPCObject.GetComponent<NPC> ().NPCSpeTalks [0].isPlayerTalk) {
					face1.GetComponent<TweenColor> ().PlayForward ();
					face1.GetComponent<UISprite> ().spriteName = "男主" + tmpNPCObject.GetComponent<NPC> ().NPCSpeTalks [0].speMood;				
					face1.GetComponent<TweenScale> ().enabled = true;

					face2.GetComponent<TweenColor> ().PlayReverse ();
					// Both typewriters are finished before new text is set, so neither is left
					// mid-line.
					talkText1.GetComponent<TypewriterEffect> ().Finish ();
					talkText2.GetComponent<TypewriterEffect> ().Finish ();
					talkText1.GetComponent<UILabel> ().text = LTLocalization.GetText (tmpNPCObject.GetComponent<NPC> ().NPCSpeTalks [0].speTalkText);
					if (!firstTalk) {						
						talkText1.GetComponent<TypewriterEffect> ().ResetToBeginning ();					
					} else {
						firstTalk = false;					
					}

					talkText1.transform.parent.GetComponent<TweenAlpha> ().PlayForward ();
					talkText2.transform.parent.GetComponent<TweenAlpha> ().PlayReverse ();
				} else {					
					face1.GetComponent<TweenColor> ().PlayReverse ();
					face1.GetComponent<TweenScale> ().enabled = false;

					face2.GetComponent<TweenColor> ().PlayForward ();
					face2.GetComponent<UISprite> ().spriteName = tmpNPCObject.GetComponent<NPC> ().NPCName + tmpNPCObject.GetComponent<NPC> ().NPCSpeTalks [0].speMood;
					talkText1.GetComponent<TypewriterEffect> ().Finish ();
					talkText2.GetComponent<TypewriterEffect> ().Finish ();
					talkText2.GetComponent<UILabel> ().text = LTLocalization.GetText (tmpNPCObject.GetComponent<NPC> ().NPCSpeTalks [0].speTalkText);
					if (!firstTalk) {						
						talkText2.GetComponent<TypewriterEffect> ().ResetToBeginning ();					
					} else {
						firstTalk = false;					
					}

					talkText1.transform.parent.GetComponent<TweenAlpha> ().PlayReverse ();
					talkText2.transform.parent.GetComponent<TweenAlpha> ().PlayForward ();
				}
			}

			if (tmpNPCObject.GetComponent<NPC> ().NPCSpeTalks [0].callFuc != string.Empty) {
				gameController.gameObject.SendMessage (tmpNPCObject.GetComponent<NPC> ().NPCSpeTalks [0].callFuc);
				// Cleared so the message fires once, even though the last entry stays in the list.
				tmpNPCObject.GetComponent<NPC> ().NPCSpeTalks [0].callFuc = string.Empty;
			}

			if (tmpNPCObject.GetComponent<NPC> ().NPCSpeTalks [0].addSpeEventNum) {
				gameController.BigEventFinished ();
				// Likewise cleared so the big event is counted only once.
				tmpNPCObject.GetComponent<NPC> ().NPCSpeTalks [0].addSpeEventNum = false;
			}

			// The last entry is never removed; reaching it only sets talkEnded. With an empty list
			// nothing changes and talkEnded stays false.
			if (tmpNPCObject.GetComponent<NPC> ().NPCSpeTalks.Count > 1) {
				tmpNPCObject.GetComponent<NPC> ().NPCSpeTalks.Remove (tmpNPCObject.GetComponent<NPC> ().NPCSpeTalks [0]);
			} else if (tmpNPCObject.GetComponent<NPC> ().NPCSpeTalks.Count == 1) {
				talkEnded = true;
			}
		}
	}

	void OnClick () {
		// Clicks are ignored while an object named GameEndUI exists.
		if (GameObject.Find ("GameEndUI") == null) {
			NextTalk ();
			NGUITools.PlaySound ((Resources.Load ("Sound/Button/DifficultyButton")) as AudioClip);		
		}
	}

	public void SkipButtonClicked () {
		// Only turns skip mode on; Update does the stepping.
		skiping = true;
	}
}
