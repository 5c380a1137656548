/*
 * Runs the per-frame loop of GameController, a Unity MonoBehaviour. It counts down ad timers,
 * switches the camera and UI between travel and fight framing, derives the scroll speed from the
 * player's speed, weather and load, and drives player and enemy attack rounds through Spine
 * animation tracks. While travelling it scrolls parallax backgrounds, pickups and decorations,
 * advances covered distance, and saves distance-based progress to PlayerPrefs. A clock of minutes,
 * hours and days steers the enemy's chase, the day and night tinting of sprites and skeletons, the
 * mist, and food rot. Health, mood, food and water drift through accumulators that apply a random
 * step once a threshold is crossed, with HUD arrows showing each rate.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Spine;

public enum TYPE{
    attack,
    defence,
    rest,
    work,
    event_object,
};

public partial class GameController : MonoBehaviour {

	/// <summary>
	/// Runs once per rendered frame, and later sections read values computed earlier in the same
	/// call. finalScrollSpeed from the speed step feeds the walking scroll and the mist, and addHp,
	/// addMood, foodLoss and waterLoss from the survival block feed the HUD arrows, so moving a
	/// block changes which values are shown.
	/// </summary>
	void Update () {
	    // Ad cooldowns use RealTime.deltaTime, so they keep falling at real speed even while
	    // Time.timeScale is lowered for slow motion. A timer may end slightly below zero, which
	    // the > 0 checks treat as finished.
	    if(adData.foodADTime > 0)
            adData.foodADTime -= RealTime.deltaTime;
        if(adData.chanceADTime > 0)
            adData.chanceADTime -= RealTime.deltaTime;

        // Clears a selection whose object was deactivated, so later code does not act on a hidden
        // object.
        if(selectedObject != null && !selectedObject.activeInHierarchy)
            selectedObject=null;

        // Each branch also requires the camera size to differ from its target, so the move and UI
        // toggling run once per switch into or out of a fight rather than every frame. Fight
        // framing zooms to 0.6 at fightCameraPos and hides the nearest decoration layer and every
        // object in fightDisableUI. Leaving a fight restores size 1 at the origin.
        if(fighting&&gameCamera.GetComponent<Camera>().orthographicSize!=0.6f){
            noGoIcon.SetActive(true);
            gameCamera.transform.localPosition=fightCameraPos;
            gameCamera.GetComponent<Camera>().orthographicSize=0.6f;
            mostNearDecoration.SetActive(false);
            for(int i=0;i<fightDisableUI.Count;i++)
                fightDisableUI[i].SetActive(false);
        }
        else if(!fighting && gameCamera.GetComponent<Camera>().orthographicSize!=1f){
            gameCamera.transform.localPosition=Vector3.zero;
            gameCamera.GetComponent<Camera>().orthographicSize=1f;
            // Outdoors only, because indoor scenes keep the nearest decoration layer hidden.
            if(!isIndoor)
                mostNearDecoration.SetActive(true);
            for(int i=0;i<fightDisableUI.Count;i++)
                fightDisableUI[i].SetActive(true);
        }

        // During a world transition the player keeps walking, which drives the walk-off and fade
        // in the worldIsChanging branch further down.
        if(worldIsChanging)
            going=true;
        // eventStartTime uses scaled time, unlike the ad timers, and hides noGoIcon only on the
        // frame it crosses zero.
        if(eventStartTime>0){
            eventStartTime-=Time.deltaTime;
            if(eventStartTime<=0f)
                noGoIcon.gameObject.SetActive(false);
        }

		// Speed is scrollSpeed times the player's speed (at least 0.1), times the weather factor
		// when outdoors. It is halved when carried weight exceeds maxWeight and multiplied by a
		// further 0.2 above 1.2 times maxWeight. Example: speed 1, weather 1 and weight 1.3 times
		// max give 1 × 0.5 × 0.2 = 0.1 of scrollSpeed.
		finalScrollSpeed=scrollSpeed * Mathf.Max(player.GetComponent<Player>().speed,0.1f)*(isIndoor?1:gameObject.GetComponent<EnvironmentController>().nowWeather.weatherSpeed)*(player.GetComponent<Player>().nowWeight > player.GetComponent<Player>().maxWeight?0.5f:1)*(player.GetComponent<Player>().nowWeight > 1.2f*player.GetComponent<Player>().maxWeight?0.2f:1);

        // Running multiplies by 1.5 before the floor below is applied. The floor of 0.1 ×
        // scrollSpeed therefore only lifts very slow walking and never lowers running.
        if(going){
            if(running){
                player.GetComponent<Player>().skeletonAnimation.AnimationName="Run";
                finalScrollSpeed*=1.5f;
            }
            else{
                player.GetComponent<Player>().skeletonAnimation.AnimationName="Walk";
            }
            //限制速度下限
            finalScrollSpeed=Mathf.Max(0.1f*scrollSpeed,finalScrollSpeed);
        }

		if(going){
			// The walk or run animation speed moves by half of the speed factor's distance from 1.
			// A factor of 1 plays at 1, and a factor of 0.1 plays at 1 + 0.5 × (0.1 − 1) = 0.55.
			// The running 1.5 multiplier is not part of this factor. The second skeleton copies
			// the value so both stay in step.
			player.GetComponent<Player>().skeletonAnimation.timeScale = 1f+0.5f*(player.GetComponent<Player>().speed*(isIndoor?1:gameObject.GetComponent<EnvironmentController>().nowWeather.weatherSpeed)*(player.GetComponent<Player>().nowWeight > player.GetComponent<Player>().maxWeight?0.5f:1)*(player.GetComponent<Player>().nowWeight > 1.2f*player.GetComponent<Player>().maxWeight?0.2f:1)-1);
			player.GetComponent<Player>().bancheSkeletonAnimation.timeScale = player.GetComponent<Player>().skeletonAnimation.timeScale;
		}
		else if(player.GetComponent<Player>().skeletonAnimation.AnimationName == "Work" || player.GetComponent<Player>().skeletonAnimation.AnimationName == "Die")
			player.GetComponent<Player>().skeletonAnimation.timeScale = 1f;
	
		// Player attack turns run only outside the start scene (no GameStartController on this
		// object), while alive and not mid world transition. Track 1 of the player's Spine state
		// is the action layer. A swing starts only when that track is not playing Hit, the player
		// is not defending, the fight has started, and the track is empty or Idle, so each swing
		// waits for the previous action to end.
		if(gameObject.GetComponent<GameStartController>()==null && !playerDead && !worldIsChanging){

			if(player.GetComponent<Player>().skeletonAnimation.state.GetCurrent(1)==null 
			|| player.GetComponent<Player>().skeletonAnimation.state.GetCurrent(1).animation.name!="Hit"){

				if(!playerDefencing && fightingStarted){
					if(player.GetComponent<Player>().skeletonAnimation.state.GetCurrent(1)==null 
					|| player.GetComponent<Player>().skeletonAnimation.state.GetCurrent(1).animation.name=="Idle"){

					// A living NPC event object with no enemy set speaks a random line from
					// waveWeaponNPCSpeak when the player swings.
					if(enemy==null && nowEventObject!=null && nowEventObject.GetComponent<NPC>()!=null && !nowEventObject.GetComponent<NPC>().startDead)
						NPCSpeak(waveWeaponNPCSpeak[UnityEngine.Random.Range(0,waveWeaponNPCSpeak.Length)]);


					if(fighting && !fightingStarted){
						StartFightButtonClicked();
					}
					else
						PlayerStop();

                    // A weaponEquipID above -1 picks a random attack sound of the equipped weapon;
                    // otherwise the first sound of weaponDate entry 1 is used.
                    if (player.GetComponent<Player>().weaponEquipID > -1)
                        UnityEngine.AudioSource.PlayClipAtPoint(weaponDate[player.GetComponent<Player>().weaponEquipID].attackSound[UnityEngine.Random.Range(0, weaponDate[player.GetComponent<Player>().weaponEquipID].attackSound.Length)], transform.position);
                    else
                        UnityEngine.AudioSource.PlayClipAtPoint(weaponDate[1].attackSound[0],transform.position);
					
					// A follow-up attack plays at double speed; otherwise the animation runs at
					// the player's attackSpeed.
					if(playerAnotherAttack)
						player.GetComponent<Player>().skeletonAnimation.timeScale = 2f;
					else
						player.GetComponent<Player>().skeletonAnimation.timeScale = player.GetComponent<Player>().attackSpeed;
		
					
					// On a normal swing, PlayerAttackSuccess decides hit or miss. A hit becomes a
					// crit when a roll in [0,100) falls under cirtAtkRate; otherwise it plays one
					// of Attack1 to Attack4, because the int Random.Range excludes 5. A hit can
					// also set playerAnotherAttack when a second roll falls under anotherAtkRate.
					if(!playerCritAttack){
						if(PlayerAttackSuccess()){
							playerIsMiss=false;
							if(UnityEngine.Random.Range(0f,100f)<player.GetComponent<Player>().cirtAtkRate){
								player.GetComponent<Player>().skeletonAnimation.state.SetAnimation(1, "Crit", false);
								UnityEngine.AudioSource.PlayClipAtPoint(playerCritSound[UnityEngine.Random.Range(0,playerCritSound.Length)], transform.position);
								playerIsCrit = true;
							}
							else{
								player.GetComponent<Player>().skeletonAnimation.state.SetAnimation(1, "Attack"+UnityEngine.Random.Range(1,5).ToString(), false);
								playerIsCrit = false;
							}
							
							if(UnityEngine.Random.Range(0f,100f)<player.GetComponent<Player>().anotherAtkRate)
								playerAnotherAttack = true;
						}
						else{
							playerIsMiss = true;
							playerIsCrit = false;
							player.GetComponent<Player>().skeletonAnimation.state.SetAnimation(1, "Miss", false);
						}
						// Keeps critAttackNum within 0 to 100 after every normal swing, hit or
						// miss.
						player.GetComponent<Player>().critAttackNum = Mathf.Clamp(player.GetComponent<Player>().critAttackNum, 0f, 100f);
					}
					else{
						// A queued crit skips the hit roll. It always plays Crit, lowers
						// Time.timeScale to 0.6 for slow motion, and can still chain into a
						// follow-up attack.
						Time.timeScale=0.6f;
						player.GetComponent<Player>().skeletonAnimation.state.SetAnimation(1, "Crit", false);
						UnityEngine.AudioSource.PlayClipAtPoint(playerCritSound[UnityEngine.Random.Range(0,playerCritSound.Length)], transform.position);
						playerIsMiss = false;
						playerIsCrit = true;
						
						if(UnityEngine.Random.Range(0f,100f)<player.GetComponent<Player>().anotherAtkRate)
							playerAnotherAttack = true;
					}
					}
				
				
				}
			}
		}
		
		// Player state index 0 is the value the regeneration below raises. At zero or below, the
		// death sequence runs, and the playerDead guard keeps it to a single run.
		if(player.GetComponent<Player>().GetState(0)<=0){

            
			if(!playerDead){
				PlayerStop();
				// The tomb position is stored under a key built from the current death count
				// before that count is incremented, so deaths go to TombPos0, TombPos1 and so on.
				// GetInt returns 0 for a missing key, so the first death uses TombPos0.
				PlayerPrefs.SetFloat("TombPos"+PlayerPrefs.GetInt("ach_DeathTime").ToString(), coveredDistance);
                PlayerPrefs.SetInt("ach_DeathTime", (PlayerPrefs.HasKey("ach_DeathTime")?PlayerPrefs.GetInt("ach_DeathTime"):0) + 1);
				// playerDead is set before the UI is torn down, so this block does not repeat on
				// later frames while health stays at zero.
				playerDead = true;
				// Open item and HUD menus are closed through their toggle handlers. Then every
				// action input is blocked, and Die is played on both track 0 and track 1.
				if(itemMenu.activeInHierarchy)
					ItemButtonClicked();
				if(hudMenu.activeInHierarchy)
					HudButtonClicked();
				noGoIcon.SetActive(true);
				noItemIcon.SetActive(true);
				DeactiveEventButton();
				atkMenu.SetActive(false);
				startFightButton.SetActive(false);
				player.GetComponent<Player>().skeletonAnimation.state.SetAnimation(1, "Die", false);
				player.GetComponent<Player>().dangerUI.GetComponent<AudioSource>().loop = false;
				player.GetComponent<Player>().skeletonAnimation.state.SetAnimation(0, "Die", false);
				UnityEngine.AudioSource.PlayClipAtPoint(defaultMaleDieSound[UnityEngine.Random.Range(0, defaultMaleDieSound.Length)], transform.position);
				UnityEngine.AudioSource.PlayClipAtPoint(Resources.Load("Sound/PlayerDieMusic") as AudioClip, transform.position);
				gameOverUI.SetActive(true);
                gameDataManager.DeleteSave();
			}
            
		}
		else if(fighting){
		
			// A fight always stops travel. The enemy's attack clock only runs once fightingStarted
			// is set.
			going = false;
			
			if(fightingStarted){
				npcNextAttack-=UnityEngine.Time.deltaTime;
				// The enemy attacks when its countdown reaches zero, no attack is marked started,
				// and its action track is not playing Hit, so being hit delays its swing. This
				// block does not run again while npcStartedAtk stays true.
				if(!npcStartedAtk && npcNextAttack<=0 && (enemy.GetComponent<NPC>().skeletonAnimation.state.GetCurrent(1)==null 
				|| enemy.GetComponent<NPC>().skeletonAnimation.state.GetCurrent(1).animation.name!="Hit")){
					npcStartedAtk = true;
					
					if(enemyAnotherAttack)
						enemy.GetComponent<NPC>().skeletonAnimation.timeScale = 2f;
					else
						enemy.GetComponent<NPC>().skeletonAnimation.timeScale = enemy.GetComponent<NPC>().attackSpeed;
					// The next delay is 0.9 seconds divided by the animation speed. An attackSpeed
					// of 1.5 gives 0.6 s, and a follow-up at speed 2 gives 0.45 s.
					npcNextAttack = 0.9f/enemy.GetComponent<NPC>().skeletonAnimation.timeScale;
					// Sound priority is the NPC's own attack clips, then its weapon's clips, then
					// the first clip of weaponDate entry 1.
					if(enemy.GetComponent<NPC>().NPCAttack.Length>0)
                        UnityEngine.AudioSource.PlayClipAtPoint(enemy.GetComponent<NPC>().NPCAttack[UnityEngine.Random.Range(0,enemy.GetComponent<NPC>().NPCAttack.Length)], transform.position);
                    else if(enemy.GetComponent<NPC>().weaponEquipID > -1)
                        UnityEngine.AudioSource.PlayClipAtPoint(weaponDate[enemy.GetComponent<NPC>().weaponEquipID].attackSound[UnityEngine.Random.Range(0, weaponDate[enemy.GetComponent<NPC>().weaponEquipID].attackSound.Length)], transform.position);
                    else
                        UnityEngine.AudioSource.PlayClipAtPoint(weaponDate[1].attackSound[0], transform.position);
					
					// Counts the consecutive animations Attack1, Attack2 and so on in the enemy's
					// skeleton data, and atkNum ends as the last index found. An enemy with
					// Attack1 to Attack3 gets 3; if even Attack1 is missing, atkNum stays 1.
					int atkNum=1,attackIndex=1;
					while(true){
						if(enemy.GetComponent<NPC>().skeletonAnimation.skeleton.data.FindAnimation("Attack"+attackIndex.ToString())!=null)
							atkNum=attackIndex;
						else
							break;
						attackIndex++;
					}

					if(NPCAttackSuccess()){
						npcIsMiss = false;
						// Enemy crit chance is 1.5 times its inte, as a percentage, so inte 20
						// gives a 30% chance on each hit.
						float npcCrit=enemy.GetComponent<NPC>().inte*1.5f;
						if(UnityEngine.Random.Range(0f,100f)<npcCrit){
							enemy.GetComponent<NPC>().skeletonAnimation.state.SetAnimation(1, "Crit", false);
							npcIsCrit=true;
							if(enemy.GetComponent<NPC>().NPCCritAttack.Length>0)
								UnityEngine.AudioSource.PlayClipAtPoint(enemy.GetComponent<NPC>().NPCCritAttack[UnityEngine.Random.Range(0, enemy.GetComponent<NPC>().NPCCritAttack.Length)], transform.position);
						}
						else{
							enemy.GetComponent<NPC>().skeletonAnimation.state.SetAnimation(1, "Attack"+UnityEngine.Random.Range(1,atkNum+1).ToString(), false);
							npcIsCrit=false;
						}
						
						// A second roll against inte itself marks a follow-up attack and shortens
						// the wait to at most 0.6 seconds.
						if(UnityEngine.Random.Range(0f,100f)<enemy.GetComponent<NPC>().inte){
							enemyAnotherAttack=true;
							npcNextAttack=Mathf.Min(npcNextAttack,0.6f);
						}
					}
					else{
						npcIsMiss = true;
						npcIsCrit=false;
						// Enemies without a Miss animation show a random attack animation on a
						// miss instead.
						if(enemy.GetComponent<NPC>().skeletonAnimation.skeleton.data.FindAnimation("Miss")!=null)
							enemy.GetComponent<NPC>().skeletonAnimation.state.SetAnimation(1, "Miss", false);
						else
							enemy.GetComponent<NPC>().skeletonAnimation.state.SetAnimation(1, "Attack"+UnityEngine.Random.Range(1,atkNum+1).ToString(), false);
					}
				}
			}
		}
		else if(going){//walk
			// Indoors the room scrolls instead of the outdoor layers, and covered distance is not
			// advanced.
			if(isIndoor)
				roomController.transform.localPosition+=Vector3.left*Time.deltaTime*finalScrollSpeed;
			else if(!worldIsChanging){
				// The three background layers scroll at 1, 0.2 and 0.05 of the speed for parallax.
				// The next background set moves in step with the current one.
				if(backGroundNow!=null){
					backGroundNow[0].transform.localPosition+=Vector3.left*Time.deltaTime*finalScrollSpeed;
					backGroundNow[1].transform.localPosition+=0.2f*Vector3.left*Time.deltaTime*finalScrollSpeed;
					backGroundNow[2].transform.localPosition+=0.05f*Vector3.left*Time.deltaTime*finalScrollSpeed;
				}
				if(backGroundNext!=null){
					backGroundNext[0].transform.localPosition+=Vector3.left*Time.deltaTime*finalScrollSpeed;
					backGroundNext[1].transform.localPosition+=0.2f*Vector3.left*Time.deltaTime*finalScrollSpeed;
					backGroundNext[2].transform.localPosition+=0.05f*Vector3.left*Time.deltaTime*finalScrollSpeed;
				}
				
				
				// Pickups and near decorations are destroyed once their x passes -700 minus half
				// their sprite width. Unity destroys objects at the end of the frame, so
				// childCount does not shrink during the loop. Decorations move at 1.5 times the
				// speed.
				for(int i=0; i<pickUps.transform.childCount; i++){
					Transform tempPickUp=pickUps.transform.GetChild(i);
					if(tempPickUp.localPosition.x < -700f-((tempPickUp.GetComponent<UISprite>()!=null)?tempPickUp.GetComponent<UISprite>().width*0.5f : 0f))
						Destroy(tempPickUp.gameObject);
					else
						tempPickUp.localPosition+=Vector3.left*Time.deltaTime*finalScrollSpeed;
				}
				
				for(int i=0; i<mostNearDecoration.transform.childCount; i++){
					Transform tempDecoration=mostNearDecoration.transform.GetChild(i);
					if(tempDecoration.localPosition.x < -700f-((tempDecoration.GetComponent<UISprite>()!=null)?tempDecoration.GetComponent<UISprite>().width*0.5f : 0f))
						Destroy(tempDecoration.gameObject);
					else
						tempDecoration.localPosition+=1.5f*Vector3.left*Time.deltaTime*finalScrollSpeed;
				}

				// Distance advances only while the current sixteenth of totalDistance has an index
				// no greater than bigEventHappened and no special event is pending. Example:
				// totalDistance 1600 gives 100 per sixteenth. With bigEventHappened 0, walking
				// adds distance until coveredDistance reaches 100, then stops until
				// bigEventHappened grows.
				if(!worldToChange && (int)(coveredDistance/(totalDistance*0.25f*0.25f)) <= bigEventHappened && !nowSpeEventCreated) {
					// Distance per frame scales with elapsed time, timeScale, speedPerMin and the
					// ratio finalScrollSpeed / scrollSpeed. coveredDistance is capped at
					// totalDistance, and the same amount shortens the way to the next ground
					// piece.
					float addDistance=Time.deltaTime*timeScale*speedPerMin*finalScrollSpeed/scrollSpeed;
					coveredDistance=Mathf.Min(totalDistance, coveredDistance+addDistance);
					GetComponent<GroundController>().nextGroundDistance-=addDistance;
				
					
					// tombCreated walks through tombPos in order. A tomb spawns 2048 units right
					// of the player once coveredDistance comes within 7 of the next stored
					// position. Entries of 0 or less spawn nothing but still advance the index.
					if(tombPos!=null && tombPos.Length>0 && tombCreated < tombPos.Length && coveredDistance > tombPos[tombCreated]-7f){
                        if(tombPos[tombCreated]>0){
						    GameObject tomb =NGUITools.AddChild(pickUps,tombPrefab);
						    tomb.transform.localPosition = new Vector3(player.transform.localPosition.x+2048, -175, 0);
                        }
						tombCreated++;
					}
                    // Lifetime distance accumulates in ach_TotalDistance independently of the
                    // job-unlock counter below.
                    if (PlayerPrefs.HasKey("ach_TotalDistance"))
                        PlayerPrefs.SetFloat("ach_TotalDistance", PlayerPrefs.GetFloat("ach_TotalDistance") + addDistance);
                    else
                        PlayerPrefs.SetFloat("ach_TotalDistance", addDistance);
                    // Distance also counts toward job unlocks. Each time it exceeds 650 it resets,
                    // and a random locked job from IDs 3 to 9 is unlocked; IDs 10 to 14 are
                    // considered only once all of those are unlocked. A job is locked when its ID
                    // key is missing or 0. The value -999 marks that nothing is left and stops
                    // this counter.
                    if (!PlayerPrefs.HasKey("Distance") || PlayerPrefs.GetFloat("Distance") != -999)
                    {
                        PlayerPrefs.SetFloat("Distance", (PlayerPrefs.HasKey("Distance") ? PlayerPrefs.GetFloat("Distance") : 0f) + addDistance);
                        if (PlayerPrefs.GetFloat("Distance") > 650f)
                        {
                            PlayerPrefs.SetFloat("Distance", 0f);
							List<int> canUnlockJobsID=new List<int>();
							for(int i=3; i<10; i++){
								if(!PlayerPrefs.HasKey(i.ToString()) || PlayerPrefs.GetInt(i.ToString())==0){
									canUnlockJobsID.Add(i);
								}
							}
                            if (canUnlockJobsID.Count == 0)
                            {
								for(int i=10; i<15; i++){
									if(!PlayerPrefs.HasKey(i.ToString()) || PlayerPrefs.GetInt(i.ToString())==0){
										canUnlockJobsID.Add(i);
									}
								}
                            }
							if (canUnlockJobsID.Count > 0)
							{
                                // The achievement is set when the pick takes the last job still
                                // locked, which is one of 10 to 14.
                                if(canUnlockJobsID.Count==1 && canUnlockJobsID[0]>=10)
                                    PlayerPrefs.SetInt("ach_UnlockAllJobs", 1);
								// The chosen ID is stored as a key with value 1 and passed to the
								// unlock popup.
								string jobID = canUnlockJobsID[UnityEngine.Random.Range(0, canUnlockJobsID.Count)].ToString();
								PlayerPrefs.SetInt(jobID, 1);
								ShowJobunlockUI(int.Parse(jobID));
							}
							else
							{
								PlayerPrefs.SetFloat("Distance", -999);
                            	Debug.Log("所有中级职业已经解锁");
							}
                        }
                    }
				}
			}else{//worldIsChanging
				// During a world change the player walks off to the right while blackUI's alpha
				// rises by 0.15 × speed per second. At speed 1, a fade from clear takes about 6.7
				// seconds, and ChangeWorld is called once alpha reaches 1.
				player.transform.localPosition+=Vector3.right*Time.deltaTime*finalScrollSpeed;
				
				blackUI.GetComponent<UISprite>().color+=new Color(0,0,0,0.15f*player.GetComponent<Player>().speed*UnityEngine.Time.deltaTime);
				if(blackUI.GetComponent<UISprite>().color.a>=1)
					ChangeWorld();
			}
		}

		
		// Mist moves only while the first strip is visible. Both strips drift left at
		// mistSelfSpeed, plus the travel speed when walking. When the second strip reaches
		// mistStartPos[0].x, the first is placed right after it with a one-unit overlap and the
		// two slots are swapped, so the strips leapfrog into an endless band.
		if(mistObj[0].GetComponent<UISprite>().alpha!=0){
			for(int i=0; i<mistObj.Length; i++){
				mistObj[i].transform.localPosition+=Vector3.left*UnityEngine.Time.deltaTime*((going?finalScrollSpeed:0)+mistSelfSpeed);
			}
			if(mistObj[1].transform.localPosition.x <= mistStartPos[0].x){
				mistObj[0].transform.localPosition=mistObj[1].transform.localPosition+new Vector3(mistObj[1].GetComponent<UISprite>().width-1,0,0);
				GameObject tempMist=mistObj[1];
				mistObj[1]=mistObj[0];
				mistObj[0]=tempMist;
			}
		}

		
		// The chase tutorial (step 6) starts once the chase day is reached, outside fights, the
		// item menu and the start scene, while ISTutorialFinished is 0. The map tutorial (step 9)
		// follows the same pattern from day 2.
		if(day>=enemyStartChaseDay && !fighting && gameObject.GetComponent<GameStartController>()==null
			&& !itemMenu.activeInHierarchy && PlayerPrefs.GetInt("ISTutorialFinished")==0){
			gameTutorial.MainTutorialStart(6);
		}
		
		if(day>=2 && !fighting && gameObject.GetComponent<GameStartController>()==null
			&& PlayerPrefs.GetInt("mapTutorialFinished")==0){
			gameTutorial.MainTutorialStart(9);
		}

		//时间
        minute += UnityEngine.Time.deltaTime * timeScale*1.2f;
		// Game minutes advance at 1.2 × timeScale per real second. Only one hour is carried per
		// frame, so any extra minutes roll over on later frames.
		if(minute>=60){
			minute-=60;
			hour+=1;

			// Each game hour in worlds below 3, from enemyStartChaseDay on and outside the special
			// talk, the enemy closes in. The step is 0.65 + 0.15 per world, raised 15% per
			// difficulty level, randomised by 0.6–1.4 and multiplied by 1.4. The gap factor is 1 +
			// lead / 65 when the player is ahead, falling toward 0.1 when the enemy is ahead.
			// Example: world 0, difficulty 0, roll 1 and equal distances give 0.91 per hour.
			if(nowWorld<3 && day>=enemyStartChaseDay && !verySpeTalkUI.activeInHierarchy){
                float myRebelSlow=1;
                // rebelSlowTime counts hours during which the step is cut to 30%.
                if(rebelSlowTime>0){
                    rebelSlowTime--;
                    myRebelSlow=0.3f;
                }
                enemyDistance += (0.65f + nowWorld * 0.15f) * (1 + gameDifficulty * 0.15f) * UnityEngine.Random.Range(0.6f, 1.4f) * (coveredDistance >= enemyDistance ? 1 + (coveredDistance - enemyDistance) / 65f : Mathf.Max(0.1f, 1f - (enemyDistance - coveredDistance) / 100f))*1.4f *myRebelSlow;
			}
			// Hours 7 and 19 snap backgrounds to day or night colour and mist to 0 or
			// mistFullAlpha, the end values of the dawn and dusk blends below.
			if(hour==7){
				for(int i=0; i<3; i++){
					backGroundNow[i].GetComponent<UISprite>().color = dayColor;
					backGroundNext[i].GetComponent<UISprite>().color = dayColor;
				}
				for(int i=0; i<mistObj.Length; i++){
					mistObj[i].GetComponent<UISprite>().alpha = 0;
				}
			}
			else if(hour==19){
				for(int i=0; i<3; i++){
					backGroundNow[i].GetComponent<UISprite>().color = nightColor;
					backGroundNext[i].GetComponent<UISprite>().color = nightColor;
				}
				for(int i=0; i<mistObj.Length; i++){
					mistObj[i].GetComponent<UISprite>().alpha = mistFullAlpha;
				}
			}
		}
		
		// Day rollover adds to ach_TotalGameDay and lets food rot. The player comments and a sound
		// plays only when at least one item rotted.
		if(hour>=24){
			hour-=24;
			day++;
            if (PlayerPrefs.HasKey("ach_TotalGameDay"))
                PlayerPrefs.SetInt("ach_TotalGameDay", PlayerPrefs.GetInt("ach_TotalGameDay") + 1);
            else
                PlayerPrefs.SetInt("ach_TotalGameDay", 1);
			int rottenFoodNum=player.GetComponent<Player>().ManageFoodRot();
			if(rottenFoodNum>0){
				player.GetComponent<Player>().PlayerTalk(rottenFoodNum+" "+LTLocalization.GetText("个食物腐烂了"), true);
				NGUITools.PlaySound(Resources.Load("Sound/FoodRot") as AudioClip);
			}
		}
		//黎明
		if(hour==5){
			// Blends run on minute / 60. Hour 5 goes from night to dawn colour as mist falls to
			// half, hour 6 from dawn to day as mist reaches 0, hour 17 from day to dawn as mist
			// rises to half, and hour 18 from dawn to night as mist returns to full. At 5:30 the
			// colour is halfway between nightColor and dawnColor. Every layer of backGroundNext
			// takes the first layer's colour of backGroundNow.
			for(int i=0; i<3; i++){
				backGroundNow[i].GetComponent<UISprite>().color = nightColor+(dawnColor-nightColor)*minute/60f;
				backGroundNext[i].GetComponent<UISprite>().color = backGroundNow[0].GetComponent<UISprite>().color;
			}
			for(int i=0; i<mistObj.Length; i++){
				mistObj[i].GetComponent<UISprite>().alpha = mistFullAlpha-(0.5f*mistFullAlpha*minute/60f);
			}
		}
		//太阳
		if(hour==6){
			for(int i=0; i<3; i++){
				backGroundNow[i].GetComponent<UISprite>().color = dawnColor+(dayColor-dawnColor)*minute/60f;
				backGroundNext[i].GetComponent<UISprite>().color = backGroundNow[0].GetComponent<UISprite>().color;
			}
			for(int i=0; i<mistObj.Length; i++){
				mistObj[i].GetComponent<UISprite>().alpha = (0.5f*mistFullAlpha)-0.5f*mistFullAlpha*minute/60f;
			}
		}
        if (hour == 17)
        {
            for (int i = 0; i < 3; i++)
            {
                backGroundNow[i].GetComponent<UISprite>().color = dayColor + (dawnColor - dayColor) * minute / 60f;
                backGroundNext[i].GetComponent<UISprite>().color = backGroundNow[0].GetComponent<UISprite>().color;
            }
            for (int i = 0; i < mistObj.Length; i++)
            {
                mistObj[i].GetComponent<UISprite>().alpha = 0.5f*mistFullAlpha * minute / 60f;
            }
        }
		//晚上
		if(hour==18){
			for(int i=0; i<3; i++){
				backGroundNow[i].GetComponent<UISprite>().color = dawnColor+(nightColor-dawnColor)*minute/60f;
				backGroundNext[i].GetComponent<UISprite>().color = backGroundNow[0].GetComponent<UISprite>().color;
			}
			for(int i=0; i<mistObj.Length; i++){
				mistObj[i].GetComponent<UISprite>().alpha = (0.5f*mistFullAlpha)+(0.5f*mistFullAlpha*minute/60f);
			}
		}
		// Indoors the mist is hidden after the blends, overriding any alpha they set this frame.
		if(isIndoor){
			for(int i=0; i<mistObj.Length; i++){
				mistObj[i].GetComponent<UISprite>().alpha = 0;
			}
		}
	
		// Each background layer passes its tint to children and grandchildren: sprites take the
		// colour, and NPC or other Spine skeletons are tinted through SetSkeletonColor. A pickup
		// under the mouse keeps its own colour, and grandchildren tagged EventIcon are skipped. In
		// the next set, only direct child sprites use that set's colours; the rest use
		// backGroundNow colours.
		for(int i=0; i<3; i++){
			for(int j=0; j<backGroundNow[i].transform.childCount; j++){
				Transform child=backGroundNow[i].transform.GetChild(j);
				if(!child.CompareTag("PickUp") || child.gameObject != UICamera.hoveredObject){
				if(child.GetComponent<UISprite>()!=null)
					child.GetComponent<UISprite>().color=backGroundNow[i].GetComponent<UISprite>().color;
				if(child.GetComponent<NPC>()!=null && child.gameObject.activeInHierarchy ){
					SetSkeletonColor(child.GetComponent<NPC>().skeletonAnimation.skeleton, backGroundNow[i].GetComponent<UISprite>().color);
				}
				for(int k=0; k<child.childCount; k++){
					Transform childChild=child.GetChild(k);
					if(childChild.GetComponent<UISprite>()!=null){
						if(!childChild.CompareTag("PickUp") || childChild.gameObject != UICamera.hoveredObject){
						if(!childChild.CompareTag("EventIcon"))
							childChild.GetComponent<UISprite>().color = backGroundNow[i].GetComponent<UISprite>().color;
						}
					}
					if(childChild.GetComponent<NPC>()!=null && childChild.gameObject.activeInHierarchy){
						SetSkeletonColor(childChild.GetComponent<NPC>().skeletonAnimation.skeleton, backGroundNow[i].GetComponent<UISprite>().color);
					}
					if(childChild.GetComponent<SkeletonAnimation>()!=null && childChild.gameObject.activeInHierarchy){
						SetSkeletonColor(childChild.GetComponent<SkeletonAnimation>().skeleton, backGroundNow[i].GetComponent<UISprite>().color);
					}
				}
				}
			}
			for(int j=0; j<backGroundNext[i].transform.childCount; j++){
				Transform child=backGroundNext[i].transform.GetChild(j);
				if(!child.CompareTag("PickUp") || child.gameObject != UICamera.hoveredObject){
				if(child.GetComponent<UISprite>()!=null)
					child.GetComponent<UISprite>().color=backGroundNext[i].GetComponent<UISprite>().color;
				if(child.GetComponent<NPC>()!=null && child.gameObject.activeInHierarchy){
					SetSkeletonColor(child.GetComponent<NPC>().skeletonAnimation.skeleton, backGroundNow[i].GetComponent<UISprite>().color);
				}
				for(int k=0; k<child.childCount; k++){
					Transform childChild=child.GetChild(k);
					if(childChild.GetComponent<UISprite>()!=null){
						if(!childChild.CompareTag("PickUp") || childChild.gameObject != UICamera.hoveredObject){
						if(!childChild.CompareTag("EventIcon"))
							childChild.GetComponent<UISprite>().color = backGroundNow[i].GetComponent<UISprite>().color;
						}
					}
					if(childChild.GetComponent<NPC>()!=null && childChild.gameObject.activeInHierarchy){
						SetSkeletonColor(childChild.GetComponent<NPC>().skeletonAnimation.skeleton, backGroundNow[i].GetComponent<UISprite>().color);
					}
					if(childChild.GetComponent<SkeletonAnimation>()!=null && childChild.gameObject.activeInHierarchy){
						SetSkeletonColor(childChild.GetComponent<SkeletonAnimation>().skeleton, backGroundNow[i].GetComponent<UISprite>().color);
					}
				}
				}
			}
		}	
		
		// Pickups and near decorations take the colour of the next set's first layer. Decorations
		// are darkened by 0.1 per channel, with a fixed alpha of 0.6.
		for(int i=0; i<pickUps.transform.childCount; i++){
			Transform pickUp=pickUps.transform.GetChild(i);
			if(!pickUp.CompareTag("PickUp") || pickUp.gameObject != UICamera.hoveredObject){
			if(!pickUp.CompareTag("EventIcon") && pickUp.GetComponent<UISprite>()!=null)
				pickUp.GetComponent<UISprite>().color=backGroundNext[0].GetComponent<UISprite>().color;
			}
		}
		
		for(int i=0; i<mostNearDecoration.transform.childCount; i++){
			Transform decoration=mostNearDecoration.transform.GetChild(i);
			if(decoration.GetComponent<UISprite>()!=null)
				decoration.GetComponent<UISprite>().color=new Color(backGroundNext[0].GetComponent<UISprite>().color.r-0.1f,backGroundNext[0].GetComponent<UISprite>().color.g-0.1f,backGroundNext[0].GetComponent<UISprite>().color.b-0.1f,0.6f);
		}
		
		// The player's skeletons and the sky take the front layer's colour. Sky children other
		// than Sun, SunRise and SunSet get that colour at alpha 0.85.
		SetSkeletonColor(player.GetComponent<Player>().skeletonAnimation.skeleton, backGroundNow[0].GetComponent<UISprite>().color);
		SetSkeletonColor(player.GetComponent<Player>().bancheSkeletonAnimation.skeleton, backGroundNow[0].GetComponent<UISprite>().color);
		
		sky.GetComponent<UISprite>().color=backGroundNow[0].GetComponent<UISprite>().color;
		for(int i=0; i<sky.transform.childCount; i++){
			Transform child = sky.transform.GetChild(i);
			if(child.name!="Sun" && child.name!="SunRise" && child.name!="SunSet"){
				child.GetComponent<UISprite>().color=backGroundNow[0].GetComponent<UISprite>().color;
				child.GetComponent<UISprite>().color=new Color(child.GetComponent<UISprite>().color.r,child.GetComponent<UISprite>().color.g,child.GetComponent<UISprite>().color.b,0.85f);
			}
		}
		// Indoors, room sprites take the front layer's RGB but keep their own alpha. NPC skeletons
		// in the room use the colour of the next set's first layer.
		if(isIndoor){
		for(int i=0; i<roomController.transform.childCount; i++){
			Transform child=roomController.transform.GetChild(i);
			if(child.GetComponent<UISprite>()!=null){
				if(!child.CompareTag("PickUp") || child.gameObject != UICamera.hoveredObject){
				if(!child.CompareTag("EventIcon"))
					child.GetComponent<UISprite>().color=new Color(backGroundNow[0].GetComponent<UISprite>().color.r,backGroundNow[0].GetComponent<UISprite>().color.g,backGroundNow[0].GetComponent<UISprite>().color.b,child.GetComponent<UISprite>().color.a);
				}
			}
			if(child.GetComponent<NPC>()!=null && child.gameObject.activeInHierarchy){
				SetSkeletonColor(child.GetComponent<NPC>().skeletonAnimation.skeleton, backGroundNext[0].GetComponent<UISprite>().color);
			}
			for(int j=0; j<child.childCount; j++){
				Transform childChild=child.GetChild(j);
				if(childChild.GetComponent<UISprite>()!=null){
					if(!childChild.CompareTag("PickUp") || childChild.gameObject != UICamera.hoveredObject){
					if(!childChild.CompareTag("EventIcon"))
						childChild.GetComponent<UISprite>().color=new Color(backGroundNow[0].GetComponent<UISprite>().color.r,backGroundNow[0].GetComponent<UISprite>().color.g,backGroundNow[0].GetComponent<UISprite>().color.b,childChild.GetComponent<UISprite>().color.a);
					}
				}
				if(childChild.GetComponent<NPC>()!=null && childChild.gameObject.activeInHierarchy){
					SetSkeletonColor(childChild.GetComponent<NPC>().skeletonAnimation.skeleton, backGroundNext[0].GetComponent<UISprite>().color);
				}
				if(childChild.GetComponent<SkeletonAnimation>()!=null && childChild.gameObject.activeInHierarchy){
					SetSkeletonColor(childChild.GetComponent<SkeletonAnimation>().skeleton, backGroundNow[0].GetComponent<UISprite>().color);
				}
			}
		}
		}
		
		// Survival stats change only while alive, outside the start scene and outside the special
		// talk. The HUD arrows are refreshed only inside this block, so otherwise they keep their
		// last state.
		if(player.GetComponent<Player>().GetState(0)>0 && gameObject.GetComponent<GameStartController>()==null
			&& !verySpeTalkUI.activeInHierarchy){
			
			// Regeneration per second is 3 at rest, 1 walking and 0 running, scaled by 0.5 + mood
			// / 100 and by 1 + hpAddRate. Example: resting with mood 50 and hpAddRate 0 gives 3,
			// so the 20-point accumulator fills in about 6.7 seconds. Health then rises by a
			// random 1 to 4 − gameDifficulty.
			float addHp=(going?(running?0:1):3) * (0.5f + player.GetComponent<Player>().GetState(1) / 100f) * (1 + player.GetComponent<Player>().hpAddRate);
			lastGainHp += UnityEngine.Time.deltaTime *addHp;
            if(lastGainHp>=20f){
                lastGainHp=0;
                player.GetComponent<Player>().ChangeState(0, UnityEngine.Random.Range(1,5-gameDifficulty));
            }

            float addMood = 0;
			// Hours 5 to 18 count as day. Walking lowers mood at max(1, speed), times 1.5 when
			// running. Resting raises it by 2, halved once for food at 10 or below and again for
			// water at 10 or below. At night, walking costs three times as much and resting gains
			// half as much, and a lit torch adds 0.7 per level of tool 3.
			if(hour<=18 && hour>=5){
				addMood = (going?-1*Mathf.Max(1,player.GetComponent<Player>().speed)*(running?1.5f:1):2*(player.GetComponent<Player>().food <=10? 0.5f : 1)*(player.GetComponent<Player>().water <=10? 0.5f : 1));
			}
			else{
                addMood = (going?-3*Mathf.Max(1, player.GetComponent<Player>().speed)*(running ? 1.5f : 1) : (player.GetComponent<Player>().food <= 10 ? 0.5f : 1) * (player.GetComponent<Player>().water <= 10 ? 0.5f : 1)) + (player.GetComponent<Player>().torchFire.activeInHierarchy?0.7f*player.GetComponent<Player>().toolsLevel[3]:0f);
			}

            // Gains grow by moodAddRate, while losses are cut to 75% on difficulty 0.
            if (addMood > 0)
            {
                addMood *= (1+player.GetComponent<Player>().moodAddRate);
            }
            else
                addMood *= (gameDifficulty == 0 ? 0.75f : 1);

            lastGainMood += UnityEngine.Time.deltaTime * addMood;

			// Mood rises by 1 to 3 when the accumulator reaches 17 + 3 × difficulty, and falls by
			// 1 to 3 + difficulty at -20. Both cases reset the accumulator to zero.
			if(lastGainMood>=(17+gameDifficulty*3)){
				lastGainMood=0f;
				player.GetComponent<Player>().ChangeState(1,UnityEngine.Random.Range(1,3+1));
            }else if(lastGainMood<=-20f){
                lastGainMood=0f;
                player.GetComponent<Player>().ChangeState(1,-UnityEngine.Random.Range(1,3+1+gameDifficulty));
            }
            // Food drains at 4 × max(1, speed) while walking (1.5 times when running) and at 1
            // when resting, times 1 + foodDownRate. A step of 1 to 3 + difficulty is taken at 22 −
            // nowWorld − 2 × difficulty. Example: world 1, difficulty 1, walking at speed 1
            // reaches 19 in about 4.75 s. The warning checks the lowest crossed line first, so a
            // drop from 35 to 8 shows only the 10 line.
            float foodLoss = going ? 4 * Mathf.Max(1, player.GetComponent<Player>().speed) * (running ? 1.5f : 1) : 1;
            lastLoseFood += UnityEngine.Time.deltaTime * foodLoss * (1 + player.GetComponent<Player>().foodDownRate);
			if(lastLoseFood>=22-nowWorld-2*gameDifficulty){
				lastLoseFood=0;
                float oldFood = player.GetComponent<Player>().food;
                player.GetComponent<Player>().ChangeState(2, -UnityEngine.Random.Range(1, 4 + gameDifficulty));
                if (oldFood > 10 && player.GetComponent<Player>().food <= 10)
                    player.GetComponent<Player>().PlayerTalk(playerSelfText.foodLowText[UnityEngine.Random.Range(0, playerSelfText.foodLowText.Length)]);
                else if (oldFood > 20 && player.GetComponent<Player>().food <= 20)
                    player.GetComponent<Player>().PlayerTalk(playerSelfText.foodLow2Text[UnityEngine.Random.Range(0, playerSelfText.foodLow2Text.Length)]);
                else if (oldFood > 30 && player.GetComponent<Player>().food <= 30)
                    player.GetComponent<Player>().PlayerTalk(playerSelfText.foodLow3Text[UnityEngine.Random.Range(0, playerSelfText.foodLow3Text.Length)]);
            }
			// Water loss uses the same rates, minus 2 + 0.75 per level of tool 1 when outside in
			// the weather named 暴雨; a negative result refills water. waterDownRate only scales
			// positive loss. At 31 − difficulty, water drops by 1 to 3 + difficulty, and at -20 it
			// rises by 1 to 3 − difficulty.
			float waterLoss = (going ? 4 * Mathf.Max(1, player.GetComponent<Player>().speed) * (running ? 1.5f : 1) : 1) - ((gameObject.GetComponent<EnvironmentController>().nowWeather.weatherName == "暴雨" && !isIndoor) ? 2 + 0.75f * player.GetComponent<Player>().toolsLevel[1] : 0);
            lastLoseWater += UnityEngine.Time.deltaTime * waterLoss * (waterLoss > 0 ? 1 + player.GetComponent<Player>().waterDownRate : 1);
			if(lastLoseWater>=(31-gameDifficulty)){
				lastLoseWater=0;
                float oldWater = player.GetComponent<Player>().water;
                player.GetComponent<Player>().ChangeState(3, -UnityEngine.Random.Range(1, 4 + gameDifficulty));
                if (oldWater > 10 && player.GetComponent<Player>().water <= 10)
                    player.GetComponent<Player>().PlayerTalk(playerSelfText.waterLowText[UnityEngine.Random.Range(0, playerSelfText.waterLowText.Length)]);
                else if (oldWater > 20 && player.GetComponent<Player>().water <= 20)
                    player.GetComponent<Player>().PlayerTalk(playerSelfText.waterLow2Text[UnityEngine.Random.Range(0, playerSelfText.waterLow2Text.Length)]);
                else if (oldWater > 30 && player.GetComponent<Player>().water <= 30)
                    player.GetComponent<Player>().PlayerTalk(playerSelfText.waterLow3Text[UnityEngine.Random.Range(0, playerSelfText.waterLow3Text.Length)]);
            }
            else if (lastLoseWater <= -20)
            {
                lastLoseWater = 0;
                player.GetComponent<Player>().ChangeState(3, UnityEngine.Random.Range(1, 4 - gameDifficulty));
            }
		
		//Text indicate
		float texthp=addHp;
		// Each arrow shows a sprite named after the per-second rate, limited to -3 to 3; positive
		// rates round up and negative ones round down. Food and water rates are negated and scaled
		// by 0.4, so a walking food loss of 4 gives -1.6 and sprite "-2".
		if(texthp!=0){
			hpArrow.enabled=true;
			if(texthp>0)
				hpArrow.spriteName = Mathf.Min(3, Mathf.CeilToInt(texthp)).ToString();
			else
				hpArrow.spriteName = Mathf.Max(-3, Mathf.FloorToInt(texthp)).ToString();
		}
		else
			hpArrow.enabled=false;
		
		float textmood=addMood;
		if(textmood!=0){
			moodArrow.enabled=true;
			if(textmood>0)
				moodArrow.spriteName = Mathf.Min(3, Mathf.CeilToInt(textmood)).ToString();
			else
				moodArrow.spriteName = Mathf.Max(-3, Mathf.FloorToInt(textmood)).ToString();
		}
		else
			moodArrow.enabled=false;

		float textfood=-foodLoss;
		if(textfood!=0){
			foodArrow.enabled=true;
			if(textfood>0)
				foodArrow.spriteName = Mathf.Min(3, Mathf.CeilToInt(textfood*0.4f)).ToString();
			else
				foodArrow.spriteName = Mathf.Max(-3, Mathf.FloorToInt(textfood*0.4f)).ToString();
		}
		else
			foodArrow.enabled=false;

		float textwater=-waterLoss;
		if(textwater!=0){
			waterArrow.enabled=true;
			if(textwater>0)
				waterArrow.spriteName = Mathf.Min(3, Mathf.CeilToInt(textwater*0.4f)).ToString();
			else
				waterArrow.spriteName = Mathf.Max(-3, Mathf.FloorToInt(textwater*0.4f)).ToString();
		}
		else
			waterArrow.enabled=false;
		}
		
		// For the current event, choices come from the selected little event when the point
		// defines random little events, otherwise from the point itself. Each button copies its
		// colour onto its Angel child. Choices tied to an attribute also show the CountSuccessRate
		// percentage with up to one decimal place.
		if(nowEventObject!=null){
			EventChoice[] choices;
			if(nowEventObject.GetComponent<EventPointData>().maxRandomLittleEventNum>0)
				choices=littleEventData[nowEventObject.GetComponent<EventPointData>().littleEventList[nowLittleEvent]].eventChoices;
			else
				choices=nowEventObject.GetComponent<EventPointData>().eventChoices;
			indoorButton.transform.FindChild("Angel").GetComponent<UISprite>().color=indoorButton.GetComponent<UISprite>().color;
			for(int i=0; i<choices.Length; i++){
				speButton[i].transform.FindChild("Angel").GetComponent<UISprite>().color=speButton[i].GetComponent<UISprite>().color;
				if(choices[i].effectAttri!=Attributes.None){
					speButton[i].transform.FindChild("AttriEff").gameObject.SetActive(true);
					speButton[i].transform.FindChild("AttriEff").GetComponent<UILabel>().text=CountSuccessRate(i).ToString("#0.#")+"%";
				}
				else
					speButton[i].transform.FindChild("AttriEff").gameObject.SetActive(false);
			}
		}
		
		// The four attack options show damage ranges of 1, 0.6, 1.4 and 0.8 times min and max
		// damage. Their hit rates are 1, 1.4, 0.6 and 0.8 times baseAcc, each clamped to 5–95%.
		if(fighting){
			atkInfoText[0].text=player.GetComponent<Player>().minDamage.ToString("f1")+"-"+player.GetComponent<Player>().maxDamage.ToString("f1");
			atkInfoText[0].transform.parent.FindChild("HitRate").GetComponent<UILabel>().text=Mathf.Clamp(player.GetComponent<Player>().baseAcc,5f,95f).ToString("f0")+"%";
			atkInfoText[1].text=(player.GetComponent<Player>().minDamage*0.6f).ToString("f1")+"-"+(player.GetComponent<Player>().maxDamage*0.6f).ToString("f1");
			atkInfoText[1].transform.parent.FindChild("HitRate").GetComponent<UILabel>().text=Mathf.Clamp(player.GetComponent<Player>().baseAcc*1.4f,5f,95f).ToString("f0")+"%";
			atkInfoText[2].text=(player.GetComponent<Player>().minDamage*1.4f).ToString("f1")+"-"+(player.GetComponent<Player>().maxDamage*1.4f).ToString("f1");
			atkInfoText[2].transform.parent.FindChild("HitRate").GetComponent<UILabel>().text=Mathf.Clamp(player.GetComponent<Player>().baseAcc*0.6f,5f,95f).ToString("f0")+"%";
			atkInfoText[3].text=(player.GetComponent<Player>().minDamage*0.8f).ToString("f1")+"-"+(player.GetComponent<Player>().maxDamage*0.8f).ToString("f1");
			atkInfoText[3].transform.parent.FindChild("HitRate").GetComponent<UILabel>().text=Mathf.Clamp(player.GetComponent<Player>().baseAcc*0.8f,5f,95f).ToString("f0")+"%";
		}
	
	// Resting is allowed only while standing still with no enemy present.
	if(going || enemy!=null){
		restButton.GetComponent<UIButton>().isEnabled = false;
	}
	else{
		restButton.GetComponent<UIButton>().isEnabled=true;
	}

	// A fight whose enemy reference is gone ends here.
	if(enemy==null && fighting)
		EndFighting();

	// This handles an event NPC at zero health that has not started dying. Outside a fight its
	// event buttons close and travel is unblocked; inside a fight EnemyDie runs.
	if(nowEventObject!=null && nowEventObject.GetComponent<NPC>()!=null && nowEventObject.GetComponent<NPC>().hp<=0 && !nowEventObject.GetComponent<NPC>().startDead){
		if(!fighting){
			DeactiveEventButton();
			noGoIcon.SetActive(false);
		}
		else
			EnemyDie();
	}

	// While the trade window is open, the trade button is enabled only when the player holds at
	// least the required count of the shown recipe's item.
	if(NPCTradeUI.activeInHierarchy){
		if(player.GetComponent<Player>().getItemNum(nowEventObject.GetComponent<TradeRandom>().tradeRecipes[nowEventObject.GetComponent<TradeRandom>().nowShowRecipeID].playerItemID) >= nowEventObject.GetComponent<TradeRandom>().tradeRecipes[nowEventObject.GetComponent<TradeRandom>().nowShowRecipeID].playerItemNum){
			notEnoughItem.SetActive(false);
			tradeButton.isEnabled=true;
		}
		else{
			notEnoughItem.SetActive(true);
			tradeButton.isEnabled=false;
		}
	}

	// Enemy defeat slow motion holds Time.timeScale at 0.6 and counts down in real time, then
	// restores nowTimeScale on the frame the timer ends.
	if(EnemyDefeatingTime>0){
		Time.timeScale=0.6f;
		EnemyDefeatingTime-=RealTime.deltaTime;
		if(EnemyDefeatingTime<=0)
			Time.timeScale=nowTimeScale;
	}
}
}
