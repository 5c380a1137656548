/*
 * Handles what the game controller does when the player reaches an event point, and the HUD
 * buttons. EventStart records the point in nowEventObject and resets nowLittleEvent and the choice
 * counters, then calls RefreshSpeMenu. RefreshSpeMenu fills up to four choice buttons from either
 * the point's own choices or the current little event, and then calls ActiveEventButton to animate
 * them in. EventButtonClicked, FinishNextLittleEvent and the indoor enter/leave pair all read that
 * same nowEventObject/nowLittleEvent state, so it must be set before any of them run. The menu
 * buttons toggle panels, change Time.timeScale and move the shared hud object between panels.
 */
using System;

using UnityEngine;

using EventType = UnityEngine.EventType;

public partial class GameController : MonoBehaviour {

	/// <summary>
	/// 创建一个室内场景元素，其将受到遮挡效果
	/// </summary>
	/// <param name="parent">父类</param>
	/// <param name="spiritName">元素名字</param>
	/// <param name="yPos">Y</param>
	private void CreateOneDecorationBeforePlayer(GameObject parent, string spiritName, int yPos, float baseScale, bool useScale){
		// The atlas is loaded again on every call. The sprite is added under pickUps rather than
		// parent, so parent only supplies the x position and width used below.
		UIAtlas atlas = (UIAtlas)Resources.Load("IndoorScene", typeof(UIAtlas));

		//创建对象
		UISprite decoration = NGUITools.AddSprite(pickUps, atlas, spiritName);
		// The pivot is set to Bottom both before and after MakePixelPerfect, so that yPos marks
		// the sprite's foot.
		decoration.pivot = UIWidget.Pivot.Bottom;
		//将其填补，决定深度
		decoration.depth = (int)(-0.5f*backGroundNext[0].GetComponent<UISprite>().height - yPos);
		decoration.MakePixelPerfect();
		// The sprite sits under pickUps, not parent, so parent's own localPosition.x is added to a
		// random offset within half of parent's width on either side.
		decoration.transform.localPosition = new Vector3 (
			parent.transform.localPosition.x + UnityEngine.Random.Range (-0.5f*parent.GetComponent<UISprite>().width, 0.5f*parent.GetComponent<UISprite>().width),
			yPos,
			0
		);
		decoration.pivot = UIWidget.Pivot.Bottom;
		float scale;
		if (useScale) {
			// (yPos + 140) / 250f is float division. yPos -140 gives the full baseScale, yPos -15
			// gives 0.5 × baseScale, and yPos 110 gives 0.
			scale = (1f - (yPos + 140) / 250f) * baseScale;
		} else {
			scale = UnityEngine.Random.Range (0.75f, 1.1f);
		}
		decoration.transform.localScale = new Vector3 (
			scale,
			scale,
			scale
		);
		// The integer Random.Range(0, 2) returns 0 or 1, so each sprite has an even chance of
		// being mirrored.
		decoration.flip = (UnityEngine.Random.Range (0, 2) == 1? UIBasicSprite.Flip.Nothing: UIBasicSprite.Flip.Horizontally);
	}

	/// <summary>
	/// 创建一个室内场景元素
	/// </summary>
	/// <param name="parent">父类</param>
	/// <param name="spiritName">元素名字</param>
	/// <param name="yMin">最小Y</param>
	/// <param name="yMax">最大Y</param>
	private void CreateOneDecoration(GameObject parent, string spiritName, int yMin, int yMax, float baseScale, bool useScale){
		UIAtlas atlas = (UIAtlas)Resources.Load ("IndoorScene", typeof(UIAtlas));

		// The integer Random.Range excludes its upper bound, so the +1 makes yMax itself
		// reachable.
		int yPos = UnityEngine.Random.Range (yMin, yMax + 1);
		//创建对象
		UISprite decoration = NGUITools.AddSprite(parent, atlas, spiritName);
		decoration.pivot = UIWidget.Pivot.Bottom;
		//将其填补，决定深度
		decoration.depth = (yMax - yPos + 1 + parent.GetComponent<UISprite>().depth);
		decoration.MakePixelPerfect();
		// The sprite is a child of parent here, so x is a plain offset within half of parent's
		// width on either side.
		decoration.transform.localPosition = new Vector3 (
			UnityEngine.Random.Range (-0.5f*parent.GetComponent<UISprite>().width, 0.5f*parent.GetComponent<UISprite>().width),
			yPos,
			0
		);
		decoration.pivot = UIWidget.Pivot.Bottom;
		float scale;
		if (useScale) {
			scale = (1f - (yPos + 140) / 250f) * baseScale;
		} else {
			scale = UnityEngine.Random.Range (0.75f, 1.1f);
		}
		decoration.transform.localScale = new Vector3 (
			scale,
			scale,
			scale
		);
		decoration.flip = (UnityEngine.Random.Range (0, 2) == 1? UIBasicSprite.Flip.Nothing: UIBasicSprite.Flip.Horizontally);
	}

	/// <summary>
	/// 创建一个室内场景元素，需要特殊设置深度
	/// </summary>
	/// <param name="parent">父类</param>
	/// <param name="spiritName">元素名字</param>
	/// <param name="yMin">最小Y</param>
	/// <param name="yMax">最大Y</param>
	private void CreateOneDecoration(GameObject parent, string spiritName, int yMin, int yMax, float baseScale, bool useScale, int depth){
		UIAtlas atlas = (UIAtlas)Resources.Load ("IndoorScene", typeof(UIAtlas));

		int yPos = UnityEngine.Random.Range (yMin, yMax + 1);
		//创建对象
		UISprite decoration = NGUITools.AddSprite (parent, atlas, spiritName);
		decoration.pivot = UIWidget.Pivot.Bottom;
		//将其填补，决定深度
		decoration.depth = depth;
		decoration.MakePixelPerfect ();
		decoration.transform.localPosition = new Vector3 (
			UnityEngine.Random.Range(-0.5f*parent.GetComponent<UISprite>().width, 0.5f*parent.GetComponent<UISprite>().width),
			yPos,
			0
		);
		decoration.pivot = UIWidget.Pivot.Bottom;
		float scale;
		if (useScale) {
			scale = (1f - (yPos + 140) / 250f) * baseScale;
		} else {
			scale = UnityEngine.Random.Range (0.75f, 1.1f);
		}
		decoration.transform.localScale = new Vector3 (
			scale,
			scale,
			scale
		);
		decoration.flip = (UnityEngine.Random.Range(0, 2) == 1? UIBasicSprite.Flip.Nothing : UIBasicSprite.Flip.Horizontally);
	}

	//触碰到事件点后激活特殊事件选项按钮
	void ActiveEventButton(){
		// Each tween is first set to forward, then rewound, then played again, so it restarts from
		// its start whatever state it was left in.
		speMenu.SetActive(true);
		speName.SetActive(true);
		speName.GetComponent<TweenAlpha>().PlayForward();
		speName.GetComponent<TweenAlpha> ().ResetToBeginning ();
		speName.GetComponent<TweenAlpha> ().PlayForward ();

        if (nowEventObject.GetComponent<EventPointData>().haveIndoorScene)
        {
            indoorButton.SetActive(true);
            indoorButton.GetComponent<TweenPosition>().PlayForward();
            indoorButton.GetComponent<TweenPosition> ().ResetToBeginning ();
            indoorButton.GetComponent<TweenPosition> ().PlayForward ();
            indoorButton.GetComponent<TweenScale>().PlayForward();
            indoorButton.GetComponent<TweenScale> ().ResetToBeginning ();
            indoorButton.GetComponent<TweenScale> ().PlayForward ();

			// The indoor button is locked when the point has random little events and the current
			// one is marked forceStop. This overrides the isEnabled choice that RefreshSpeMenu
			// made just before.
			if (nowEventObject.GetComponent<EventPointData> ().maxRandomLittleEventNum != 0 &&
			    littleEventData [nowEventObject.GetComponent<EventPointData> ().littleEventList [nowLittleEvent]].forceStop) {
				indoorButton.GetComponent<BoxCollider> ().enabled = false;
				indoorButton.GetComponent<UIButton> ().SetState (UIButtonColor.State.Disabled, true);
			} else {
				indoorButton.GetComponent<BoxCollider> ().enabled = true;
				indoorButton.GetComponent<UIButton> ().SetState (UIButtonColor.State.Normal, true);
			}
        } else {
            // Visibility here depends only on haveIndoorScene, so it replaces whatever
            // RefreshSpeMenu chose for indoorButton.
            indoorButton.SetActive(false);
        }

		// All four buttons are restored, even those RefreshSpeMenu left inactive. Those stay
		// hidden, because only their components are reset and not their active state.
		for (int i = 0; i < 4; i++) {
			speButton[i].GetComponent<TweenAlpha> ().enabled = false;
			speButton [i].GetComponent<BoxCollider> ().enabled = true;
			speButton [i].GetComponent<UIButton> ().SetState (UIButtonColor.State.Normal, true);
			speButton [i].GetComponent<TweenPosition> ().PlayForward ();
			speButton [i].GetComponent<TweenPosition> ().ResetToBeginning ();
			speButton [i].GetComponent<TweenPosition> ().PlayForward ();
			speButton [i].GetComponent<TweenScale> ().PlayForward ();
			speButton [i].GetComponent<TweenScale> ().ResetToBeginning ();
			speButton [i].GetComponent<TweenScale> ().PlayForward ();
		}
	}

	//远离事件点后极速特殊事件选项按钮
	void DeactiveEventButton(bool includeIndoorButton){
		// Colliders are switched off before the reverse tweens run, so buttons that are fading out
		// cannot be clicked.
		if (includeIndoorButton) {
			speName.GetComponent<TweenAlpha> ().PlayReverse ();
			indoorButton.GetComponent<BoxCollider> ().enabled = false;
			indoorButton.GetComponent<TweenPosition> ().PlayReverse ();
			indoorButton.GetComponent<TweenScale> ().PlayReverse ();
		}
		for (int i = 0; i < 4; i++) {
			speButton [i].GetComponent<BoxCollider> ().enabled = false;
			speButton [i].GetComponent<TweenPosition> ().PlayReverse ();
			speButton [i].GetComponent<TweenScale> ().PlayReverse ();
		}
		NPCTradeUI.SetActive (false);
		NPCGambleUI.SetActive (false);
	}

	void DeactiveEventButton(){
		DeactiveEventButton(true);
		NPCTradeUI.SetActive (false);
		NPCGambleUI.SetActive (false);
	}

	//跑去室内场景
	public void GoIndoorScene(){
		NGUITools.PlaySound((AudioClip)Resources.Load ("Sound/FootStepContinue"));
		// The integer Random.Range(0, 2) appends 0 or 1, which picks one of two door clips.
		NGUITools.PlaySound((AudioClip)Resources.Load ("Sound/Door/BigDoorOpen" + UnityEngine.Random.Range(0, 2).ToString()));
		// The callback is passed as a string, so it must match the public method name below
		// exactly.
		StartDoingStuff("进入", 1f, "FinishGoIndoorScene");
	}
	public void FinishGoIndoorScene(){
		// nowEventObject is read here and cleared at the end of this method, so every read of the
		// point has to stay above that reset.
		indoorLabel.text = nowEventObject.GetComponent<EventPointData>().eventName;
		indoorLabel.gameObject.SetActive (true);
		roomController.indoorSceneID = nowEventObject.GetComponent<EventPointData>().indoorSceneID;
		// An empty enterCallFuc means the scene has no entry hook. Any other value is sent as a
		// message to this GameObject.
		if (roomController.indoorSceneData[roomController.indoorSceneID].enterCallFuc != String.Empty) {
			SendMessage (roomController.indoorSceneData [roomController.indoorSceneID].enterCallFuc);
		}
		roomController.gameObject.SetActive(true);
		roomTopPanel.SetActive(true);
		isIndoor = true;
        DeactiveEventButton();
        // noGoIcon, which EventStart activates, marks that the player came in from a blocking
        // event. In that case no leave button is shown, and noLeave records this for
        // FinishLeaveIndoorScene.
        if (noGoIcon.activeInHierarchy) {
            noGoIcon.SetActive(false);
            this.noLeave = true;
        } else {
            leaveButton.SetActive(true);
            leaveButton.GetComponent<TweenScale>().PlayForward();
            leaveButton.GetComponent<Collider>().enabled = true;
            this.noLeave = false;
        }
        backGroundNow[0].SetActive(false);
        backGroundNext[0].SetActive(false);

		pickUps.SetActive(false);
		mostNearDecoration.SetActive(false);

		nowEventObject = null;
		// Saving stays off while indoors. FinishLeaveIndoorScene turns it back on only when
		// nowSpeEventCreated is false.
		canSave = false;
		gameTutorial.MainTutorialStart (12);
	}

	//退出室内场景
	public void LeaveIndoorScene(){
		NGUITools.PlaySound((AudioClip)Resources.Load ("Sound/FootStepContinue"));
		NGUITools.PlaySound((AudioClip)Resources.Load ("Sound/Door/BigDoorClose" + UnityEngine.Random.Range(0, 2).ToString()));
		StartDoingStuff("离开", 1f, "FinishLeaveIndoorScene");
	}
	public void FinishLeaveIndoorScene(){
		roomController.gameObject.SetActive(false);
		roomTopPanel.SetActive(false);
		isIndoor = false;
		DeactiveEventButton();
        // The leave button's tween and collider are reversed only if entry showed them, which is
        // what noLeave tracks.
        if (!noLeave) {
            leaveButton.GetComponent<TweenScale>().PlayReverse();
            leaveButton.GetComponent<Collider>().enabled = false;
        }
        backGroundNow[0].SetActive(true);
        backGroundNext[0].SetActive(true);
		pickUps.SetActive(true);
		mostNearDecoration.SetActive(true);
        noGoIcon.SetActive(false);

		if (!nowSpeEventCreated) {
			canSave = true;
		}
	}

	//下一个小事件
	public void NextLittleEvent(){
        AudioSource.PlayClipAtPoint ((AudioClip)Resources.Load ("Sound/FootStepContinue"), transform.position);
		StartDoingStuff("继续探索", 1f, "FinishNextLittleEvent");
	}
	public void FinishNextLittleEvent(){
		// When the point uses little events, nowLittleEvent + 1 must still be a valid index of
		// littleEventList. The counter also advances for plain points, where it is not used.
		nowLittleEvent++;
		EventChoice[] eventChoices;
		if (nowEventObject.GetComponent<EventPointData> ().maxRandomLittleEventNum > 0) {
			eventChoices = littleEventData [nowEventObject.GetComponent<EventPointData> ().littleEventList [nowLittleEvent]].eventChoices;
		} else {
			eventChoices = nowEventObject.GetComponent<EventPointData>().eventChoices;
		}
		// Each counter goes back to its configured leftTimes, so a little event offers full uses
		// every time it becomes current.
		for (int i = 0; i < eventChoices.Length; i++) {
			eventChoices [i].nowLeftTimes = eventChoices [i].leftTimes;
		}
		RefreshSpeMenu ();
	}

	void RefreshSpeMenu(){
		// Everything is hidden first, and only non-hidden choices are shown again further down.
		indoorButton.SetActive (false);
		for (int i = 0; i < 4; i++) {
			speButton [i].SetActive (false);
		}

		EventChoice[] eventChoices;


		if (nowEventObject.GetComponent<EventPointData>().maxRandomLittleEventNum > 0) {
			eventChoices = littleEventData[nowEventObject.GetComponent<EventPointData>().littleEventList[nowLittleEvent]].eventChoices;
			speName.transform.FindChild ("EventName").GetComponent<UILabel> ().text = nowEventObject.GetComponent<EventPointData>().eventName + " - " + littleEventData[nowEventObject.GetComponent<EventPointData>().littleEventList[nowLittleEvent]].littleEventName;
			// One description is picked at random. A literal backslash-n in the data becomes a
			// real line break.
			speName.transform.FindChild ("EventDescribe").GetComponent<UILabel> ().text = littleEventData [nowEventObject.GetComponent<EventPointData> ().littleEventList [nowLittleEvent]].baseDescribe[UnityEngine.Random.Range(0, littleEventData[nowEventObject.GetComponent<EventPointData>().littleEventList[nowLittleEvent]].baseDescribe.Length)].Replace("\\n", "\n");

			if (littleEventData[nowEventObject.GetComponent<EventPointData>().littleEventList[nowLittleEvent]].meetFuc != String.Empty){
				gameObject.SendMessage(littleEventData[nowEventObject.GetComponent<EventPointData>().littleEventList[nowLittleEvent]].meetFuc);
			}

			indoorButton.SetActive(true);
			// forceStop keeps the button visible but disabled. On the last index of
			// littleEventList the button is hidden, and otherwise it is re-enabled.
			if(littleEventData[nowEventObject.GetComponent<EventPointData>().littleEventList[nowLittleEvent]].forceStop){
				indoorButton.GetComponent<UIButton>().isEnabled = false;
			}else if(nowLittleEvent >= nowEventObject.GetComponent<EventPointData>().littleEventList.Length - 1){
				indoorButton.SetActive(false);
			}else{
				indoorButton.GetComponent<UIButton>().isEnabled = true;
				indoorButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
			}

			//如果需要创建NPC
			if(littleEventData[nowEventObject.GetComponent<EventPointData>().littleEventList[nowLittleEvent]].createNPC != null &&
			   littleEventData[nowEventObject.GetComponent<EventPointData>().littleEventList[nowLittleEvent]].creatChance > UnityEngine.Random.Range(0, 100)){
				// creatChance works as a percentage against an integer roll from 0 to 99. A value
				// of 30 passes on rolls 0–29, 0 never passes, and 100 or more always passes.
				GameObject npcObj = NGUITools.AddChild(nowEventObject.transform.parent.gameObject, littleEventData[nowEventObject.GetComponent<EventPointData>().littleEventList[nowLittleEvent]].createNPC);
				npcObj.transform.localPosition = new Vector3(0, nearNPCyPos, 0);
				// The local y is set first to fix the height. The world x is then set to 0.4 to
				// the right of the player, keeping that height.
				npcObj.transform.position = new Vector3(player.transform.position.x + .4f, npcObj.transform.position.y, 0);
				npcObj.GetComponent<NPC>().skeletonAnimation.gameObject.transform.localRotation = Quaternion.Euler (0f, 180f, 0f);
				if(littleEventData[nowEventObject.GetComponent<EventPointData>().littleEventList[nowLittleEvent]].isEnemy){
					// NPCs whose state is -2 are skipped. Any other enemy is set to state -1,
					// moved one unit forward in z and given 100 extra depth so it draws above the
					// scene.
					if(npcObj.GetComponent<NPC>() != null && npcObj.GetComponent<NPC>().state != -2){
						npcObj.GetComponent<NPC>().state = -1;
						npcObj.transform.localPosition -= new Vector3(0, 0, 1);
                        npcObj.GetComponent<UISprite>().depth += 100;

						// A meet clip is chosen in this order: the NPC's own NPCMeet clips if the
						// first one is set, then the girl/boy sets for the two named NPCs, then
						// the female/male sets for everyone else.
						if(npcObj.GetComponent<NPC>().NPCMeet.Length > 0 && npcObj.GetComponent<NPC>().NPCMeet[0] != null){
							AudioSource.PlayClipAtPoint(npcObj.GetComponent<NPC>().NPCMeet[UnityEngine.Random.Range(0, npcObj.GetComponent<NPC>().NPCMeet.Length)], transform.position);
						}else if(npcObj.GetComponent<NPC>().NPCName != "难民儿童" && npcObj.GetComponent<NPC>().NPCName != "叛军儿童兵"){
							if(npcObj.GetComponent<NPC>().isFemale){
								AudioSource.PlayClipAtPoint(defaultFemaleMeetSound[UnityEngine.Random.Range(0, defaultFemaleMeetSound.Length)], transform.position);
							}else{
								AudioSource.PlayClipAtPoint(defaultMaleMeetSound[UnityEngine.Random.Range(0, defaultMaleMeetSound.Length)], transform.position);
							}
						}else{
							if(npcObj.GetComponent<NPC>().isFemale){
								AudioSource.PlayClipAtPoint(defaultGirlMeetSound[UnityEngine.Random.Range(0, defaultGirlMeetSound.Length)], transform.position);
							}else{
								AudioSource.PlayClipAtPoint(defaultBoyMeetSound[UnityEngine.Random.Range(0, defaultBoyMeetSound.Length)], transform.position);
							}
						}

						npcObj.GetComponent<BoxCollider>().enabled = true;

						// The Rigidbody is removed before StartFighting is given the NPC.
						Destroy(npcObj.GetComponent<Rigidbody>());

						StartFighting(npcObj);

						DeactiveEventButton();
					}
				}else{
					NPCSpeak(npcObj);
				}
			}
		} else {
			eventChoices = nowEventObject.GetComponent<EventPointData>().eventChoices;
			speName.transform.FindChild ("EventName").GetComponent<UILabel> ().text = nowEventObject.GetComponent<EventPointData>().eventName;
			// If baseDescribe is empty, the description label keeps its previous text.
			if(nowEventObject.GetComponent<EventPointData>().baseDescribe.Length > 0){
                speName.transform.FindChild ("EventDescribe").GetComponent<UILabel> ().text = nowEventObject.GetComponent<EventPointData>().baseDescribe[UnityEngine.Random.Range(0, nowEventObject.GetComponent<EventPointData>().baseDescribe.Length)].Replace("\\n", "\n");
            }
		}

		// Choice i drives speButton[i], so a choice list longer than four runs past the button
		// array.
		for (int i = 0; i < eventChoices.Length; i++) {
			if(!eventChoices [i].hide){
				speButton [i].SetActive (true);
				speButton [i].transform.FindChild ("Label").GetComponent<UILabel> ().text = eventChoices [i].choiceText;
				if(eventChoices [i].nowLeftTimes > 0){
					speButton [i].transform.FindChild ("Time").gameObject.SetActive (true);
					speButton [i].transform.FindChild ("Time").GetComponent<UILabel> ().text = eventChoices [i].nowLeftTimes.ToString ();
				}else{
					speButton [i].transform.FindChild ("Time").gameObject.SetActive (false);
				}
				speButton [i].transform.FindChild ("Describe").GetComponent<UILabel> ().text = eventChoices [i].choiceDescribe;
				// effectAttri is matched by its integer value. Case 0 only recolours and keeps
				// whatever AttriBack sprite the button had before. Case 4 uses the same look as
				// case 3. Other values keep the previous colour.
				switch ((int)eventChoices [i].effectAttri) {
				case 0:
					speButton [i].transform.FindChild ("AttriEff").GetComponent<UILabel> ().color = simpleColor;
					break;
				case 1:
					speButton [i].transform.FindChild ("AttriEff").GetComponent<UILabel> ().color = strColor;
					speButton [i].transform.FindChild ("AttriEff").FindChild("AttriBack").GetComponent<UISprite> ().spriteName = "力量";
					break;
				case 2:
					speButton [i].transform.FindChild ("AttriEff").GetComponent<UILabel> ().color = aglColor;
					speButton [i].transform.FindChild ("AttriEff").FindChild("AttriBack").GetComponent<UISprite> ().spriteName = "敏捷";
					break;
				case 3:
					speButton [i].transform.FindChild ("AttriEff").GetComponent<UILabel> ().color = inteColor;
					speButton [i].transform.FindChild ("AttriEff").FindChild("AttriBack").GetComponent<UISprite> ().spriteName = "智力";
					break;
				case 4:
					speButton [i].transform.FindChild ("AttriEff").GetComponent<UILabel> ().color = inteColor;
					speButton [i].transform.FindChild ("AttriEff").FindChild("AttriBack").GetComponent<UISprite> ().spriteName = "智力";
					break;
				}
				// The inner label copies the colour after the switch has set it, so the two labels
				// always match.
				speButton [i].transform.FindChild ("AttriEff").FindChild ("AttriLabel").GetComponent<UILabel> ().color = speButton [i].transform.FindChild ("AttriEff").GetComponent<UILabel> ().color;
			}
		}

		// While fighting is true the buttons are not animated in, which leaves them as
		// DeactiveEventButton left them in the enemy branch above.
		if (!fighting) {
			ActiveEventButton ();
		}
	}

	void EventStart(GameObject other){
		gameTutorial.MainTutorialStart (2);

		//使特殊事件图标移动/为那时图标存在做准备
		for(int i = 0; i < other.transform.childCount; i++) {
			Transform child = other.transform.GetChild (i);
			// Only children tagged EventIcon have their UIPlayTween started, playing forward.
			if (child.CompareTag ("EventIcon")) {
				child.GetComponent<UIPlayTween>().Play(true);
			}
		}

		//玩家说一句话
		if (other.GetComponent<EventPointData>().meetPlayerSpeak != string.Empty) {
			player.GetComponent<Player>().PlayerTalk(other.GetComponent<EventPointData>().meetPlayerSpeak);
		}

		if (other.GetComponent<EventPointData> ().meetFuc != string.Empty) {
			SendMessage (other.GetComponent<EventPointData> ().meetFuc);
		}

		// This one named event point only triggers the world change and the RoadSign animation. It
		// does not become nowEventObject and sets up no choices.
		if (other.GetComponent<EventPointData> ().eventName == "路标") {
			worldIsChanging = true;
			GameUI.SetActive (false);
			other.transform.FindChild ("RoadSign").GetComponent<SkeletonAnimation> ().AnimationName = "animation";
		} else {
			// While noGoIcon is active, GoButtonClicked is ignored.
			noGoIcon.SetActive(true);
			//是否将禁止下个事件的发生
			if(!other.GetComponent<EventPointData>().forceStop){
				// eventStartTime is set only for points without forceStop.
				eventStartTime = 0.5f;
			}

			//玩家停下
			PlayerStop();

			// Both fields must be set before RefreshSpeMenu runs, because it reads them.
			nowEventObject = other;
			nowLittleEvent = 0;

			//buff
			if (other.GetComponent<EventPointData>().meetAddBuff != 0) {
				player.GetComponent<Player>().AddBuff(other.GetComponent<EventPointData>().meetAddBuff, other.GetComponent<EventPointData>().meetBuffTime);
			}

			EventChoice[] eventChoices;
			if (nowEventObject.GetComponent<EventPointData> ().maxRandomLittleEventNum > 0) {
				eventChoices = littleEventData [nowEventObject.GetComponent<EventPointData> ().littleEventList [nowLittleEvent]].eventChoices;
				// Tutorial step 3 only starts for points that use random little events.
				gameTutorial.MainTutorialStart (3);
			} else {
				eventChoices = nowEventObject.GetComponent<EventPointData>().eventChoices;
			}
			// Choice counters are reset to leftTimes before RefreshSpeMenu shows them, so the Time
			// labels start from full.
			for (int i = 0; i < eventChoices.Length; i++) {
				eventChoices [i].nowLeftTimes = eventChoices [i].leftTimes;
			}
			RefreshSpeMenu ();

			// The event point itself may carry an NPC. This uses the same state, depth and
			// meet-sound handling as a spawned NPC in RefreshSpeMenu.
			if (other.GetComponent<NPC>() != null && other.GetComponent<NPC>().state != -2) {
				other.GetComponent<NPC>().state = -1;
				other.transform.localPosition -= new Vector3(0, 0, 1);
                other.GetComponent<UISprite>().depth += 100;
				other.GetComponent<NPC>().skeletonAnimation.gameObject.transform.localRotation = Quaternion.Euler (0f, 180f, 0f);

				if(other.GetComponent<NPC>().NPCMeet.Length > 0 && other.GetComponent<NPC>().NPCMeet[0] != null){
					AudioSource.PlayClipAtPoint(other.GetComponent<NPC>().NPCMeet[UnityEngine.Random.Range(0, other.GetComponent<NPC>().NPCMeet.Length)], transform.position);
				}else if(other.GetComponent<NPC>().NPCName != "难民儿童" && other.GetComponent<NPC>().NPCName != "叛军儿童兵"){
					if(other.GetComponent<NPC>().isFemale){
						AudioSource.PlayClipAtPoint(defaultFemaleMeetSound[UnityEngine.Random.Range(0, defaultFemaleMeetSound.Length)], transform.position);
					}else{
						AudioSource.PlayClipAtPoint(defaultMaleMeetSound[UnityEngine.Random.Range(0, defaultMaleMeetSound.Length)], transform.position);
					}
				}else{
					if(other.GetComponent<NPC>().isFemale){
						AudioSource.PlayClipAtPoint(defaultGirlMeetSound[UnityEngine.Random.Range(0, defaultGirlMeetSound.Length)], transform.position);
					}else{
						AudioSource.PlayClipAtPoint(defaultBoyMeetSound[UnityEngine.Random.Range(0, defaultBoyMeetSound.Length)], transform.position);
					}
				}

				other.GetComponent<BoxCollider>().enabled = true;

				// TalkNPC runs unless verySpeTalk is set, including for enemies, where it comes
				// before the fight starts.
				if(!other.GetComponent<NPC>().verySpeTalk){
					TalkNPC();
				}

				if(other.GetComponent<NPC>().isEnemy){
					Destroy(other.GetComponent<Rigidbody>());

					StartFighting(other);

					DeactiveEventButton();
				}
                // The player's collider moves to the UI layer for any NPC point whose state is not
                // -2, enemy or not.
                player.GetComponent<Player>().playerCollider.layer = LayerMask.NameToLayer("UI");
			}
		}
	}

	void HideEventButton(){
		for (int i = 0; i < 4; i++) {
			speButton [i].SetActive (false);
		}
	}

	void ShowEventButton(){
		// This reads the point's own eventChoices and not the current little event's. Choices
		// whose count is 0 or -1 stay hidden.
		for (int i = 0; i < nowEventObject.GetComponent<EventPointData>().eventChoices.Length; i++) {
			if(nowEventObject.GetComponent<EventPointData>().eventChoices[i].nowLeftTimes > 0){
				speButton [i].SetActive (true);
			}
		}
	}

	public void EventButtonClicked(GameObject buttonClicked){
		if (nowEventObject != null) {
			// Only the names Button0 to Button3 are mapped. Any other name leaves eventNum at its
			// previous value.
			switch (buttonClicked.name) {
			case "Button0":
				eventNum = 0;
				break;
			case "Button1":
				eventNum = 1;
				break;
			case "Button2":
				eventNum = 2;
				break;
			case "Button3":
				eventNum = 3;
				break;
			}

			EventChoice[] eventChoices;
			// The choice list is picked in the same way as in RefreshSpeMenu, so eventNum indexes
			// the same entries that the buttons show.
			if (nowEventObject.GetComponent<EventPointData> ().maxRandomLittleEventNum > 0) {
				eventChoices = littleEventData [nowEventObject.GetComponent<EventPointData> ().littleEventList [nowLittleEvent]].eventChoices;
			} else {
				eventChoices = nowEventObject.GetComponent<EventPointData>().eventChoices;
			}

			//播放声音
			if (eventChoices [eventNum].soundClip != null) {
				NGUITools.PlaySound (eventChoices [eventNum].soundClip);
			}
			//特殊事件
			SendMessage (eventChoices [eventNum].callSpeFuc);
			//更改次数
			if (eventChoices [eventNum].nowLeftTimes > 0) {
				eventChoices [eventNum].nowLeftTimes--;
				if (eventChoices [eventNum].nowLeftTimes == 0) {
					buttonClicked.GetComponent<UIButton>().isEnabled = false;
					// The chance ad is only requested when the ad timer has run out, a random roll
					// falls below morechanceADRate, the choice has an attribute, and the ad has
					// not yet been shown.
					if (adData.chanceADTime <= 0 && UnityEngine.Random.value < morechanceADRate && eventChoices [eventNum].effectAttri != Attributes.None && !morechanceADShowed) {
						callingChanceAD = true;
					}
				}
				buttonClicked.transform.FindChild ("Time").GetComponent<UILabel> ().text = eventChoices [eventNum].nowLeftTimes.ToString ();
			} else {
				// A count of 0 or less means unlimited uses. It is pinned to -1 and its label is
				// hidden, and ShowEventButton skips it.
				eventChoices [eventNum].nowLeftTimes = -1;
				buttonClicked.transform.FindChild ("Time").gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// 按钮点击检测
	/// </summary>

	//设置按钮按下
	public void SettingButtonClicked(){
		// The check reads the menu's state from before the toggle on the last line. Opening stops
		// time and remembers the selected UI object, and closing restores nowTimeScale rather than
		// 1.
		if (!settingMenu.activeInHierarchy) {
			Time.timeScale = 0;
			settingMenu.GetComponent<SelectOnActive> ().onDisable = UICamera.selectedObject;
		} else {
			Time.timeScale = nowTimeScale;
		}
		NGUITools.SetActive (settingMenu, !settingMenu.activeInHierarchy);
	}

	//物品按钮按下
	public void ItemButtonClicked(){
		// Clicks are ignored while noItemIcon is active.
		if (!noItemIcon.activeInHierarchy) {
			NGUITools.PlaySound ((AudioClip)Resources.Load ("Sound/bag"));
			// The toggle happens first, so the check below sees the menu's new state.
			NGUITools.SetActive (itemMenu, !itemMenu.activeInHierarchy);

			if (itemMenu.activeInHierarchy) {
				itemMenu.GetComponent<TweenAlpha>().ResetToBeginning();
				itemMenu.GetComponent<TweenAlpha>().PlayForward();
				// Time is slowed to a tenth rather than stopped while the item menu is open.
				Time.timeScale = .1f;

				// The shared hud is moved under the open panel. MarkParentAsChanged lets NGUI
				// widgets re-find their panel after the move.
				hud.transform.parent = itemMenu.transform;
				NGUITools.MarkParentAsChanged (hud);

				hudButton.GetComponent<UIButton>().isEnabled = false;
				upgradeButton.GetComponent<UIButton>().isEnabled = false;
			} else {
				// Closing sets the timescale to 1 and not to nowTimeScale, unlike the settings
				// menu.
				Time.timeScale = 1;

				// itemMenu's parent serves as hud's home position, and every menu returns it there
				// when closing.
				hud.transform.parent = itemMenu.transform.parent;
				NGUITools.MarkParentAsChanged (hud);

				hudButton.GetComponent<UIButton>().isEnabled = true;
				upgradeButton.GetComponent<UIButton>().isEnabled = true;
			}
			PlayerStop();
		}
	}

	//buff按钮按下
	public void BuffButtonClicked(){
		// The buff sheet will not open over the item or hud menus.
		if (itemMenu.activeInHierarchy || hudMenu.activeInHierarchy) {
			return;
		}
		NGUITools.PlaySound ((AudioClip)Resources.Load ("Sound/Paper"));
		NGUITools.SetActive (buffSheet, !buffSheet.activeInHierarchy);

		if (buffSheet.activeInHierarchy) {
			buffSheet.GetComponent<TweenAlpha>().ResetToBeginning();
			buffSheet.GetComponent<TweenAlpha>().PlayForward();
			// Unlike the item and hud menus, the buff sheet stops time completely.
			Time.timeScale = 0;

			hud.transform.parent = buffSheet.transform;
			NGUITools.MarkParentAsChanged (hud);

			hudButton.GetComponent<UIButton>().isEnabled = false;
			upgradeButton.GetComponent<UIButton>().isEnabled = false;
		} else {
			Time.timeScale = 1;

			hud.transform.parent = itemMenu.transform.parent;
			NGUITools.MarkParentAsChanged (hud);

			hudButton.GetComponent<UIButton>().isEnabled = true;
			upgradeButton.GetComponent<UIButton>().isEnabled = true;
		}
		PlayerStop();
	}

	//状态按钮按下
	public void HudButtonClicked(){
		NGUITools.PlaySound ((AudioClip)Resources.Load ("Sound/bag"));
		// This menu has no guard against the item or buff panels being open at the same time.
		NGUITools.SetActive (hudMenu, !hudMenu.activeInHierarchy);

		if (hudMenu.activeInHierarchy) {
			hudMenu.GetComponent<TweenAlpha>().ResetToBeginning();
			hudMenu.GetComponent<TweenAlpha>().PlayForward();
			Time.timeScale = .1f;

			hud.transform.parent = hudMenu.transform;
			NGUITools.MarkParentAsChanged (hud);
		} else {
			// Closing also hides SkillPanel, so the menu reopens without it.
			hudMenu.transform.FindChild ("SkillPanel").gameObject.SetActive (false);
			Time.timeScale = 1;

			hud.transform.parent = itemMenu.transform.parent;
			NGUITools.MarkParentAsChanged (hud);
		}
		PlayerStop();
	}

	//隐藏全部较为小型的菜单
	void UnshowAllSmallMenu(){
		NPCTradeUI.SetActive (false);
		NPCGambleUI.SetActive (false);
	}

	//跑步/停止按钮按下
	public void GoButtonClicked(){
		// While an event point has set noGoIcon, the run/stop toggle is blocked.
		if (!noGoIcon.activeInHierarchy) {
			if (going) {
				PlayerStop ();
			} else {
				PlayerGo ();
			}
		}
	}

	//设置玩家攻击风格
	public void AtkButtonClicked(GameObject buttonClicked){
		// Toggles in a group fire both when one turns off and when another turns on. Acting only
		// when UIToggle.current is on makes each switch count once.
		if (UIToggle.current.value == true) {
			// Names other than Tab 0 to Tab 3 leave attackStyle unchanged.
			switch (buttonClicked.name) {
			case "Tab 0":
				attackStyle = 0;
				break;
			case "Tab 1":
				attackStyle = 1;
				break;
			case "Tab 2":
				attackStyle = 2;
				break;
			case "Tab 3":
				attackStyle = 3;
				break;
			}
		}
	}

	public void PlayerStop(){
		going = false;
		goButton.GetComponent<UISprite>().spriteName = "go";
		// normalSprite is set as well as spriteName, so the button returns to "go" after hover or
		// press states.
		goButton.GetComponent<UIButton> ().normalSprite = "go";
		player.GetComponent<Player>().skeletonAnimation.AnimationName = "Idle";
	}
}
