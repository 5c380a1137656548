/*
 * Builds the scrolling road, one background tile at a time, and fills each new tile with random
 * content: decorations, story events, world events, NPCs, enemies, pickups, signs and traps.
 * `CreateNextBackground` is the entry point. For one of three parallax layers it swaps the current
 * and next tile objects, then clears the old tile and moves it one tile width ahead so it becomes
 * the new next tile. Only the near layer gets gameplay content. The helpers below it spawn objects
 * as children of `backGroundNext[0]` or of `pickUps`, so they scroll with the road. Many spawners
 * share the `NPCZorder` counter, which gives each spawned character its own z value.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GameController : MonoBehaviour {

	/// <summary>
	/// Recycles the tile pair of the layer named by `backgroundTag` and dresses the new next tile.
	/// The world choice comes from `nowWorld`, the pacing from `coveredDistance`, and several
	/// counters (`noEnemyTime`, `lastEventEnemy`, `nowSpeEventCreated`) are carried between calls.
	/// </summary>
	private void CreateNextBackground(string backgroundTag){
		// Saves before anything is spawned. The save runs even while `worldIsChanging` skips the
		// rest.
		gameDataManager.Save();

		if(!worldIsChanging){
			int layer = 0;
			// "BackGroundNear" gives layer 0 and "BackGroundMiddle" gives layer 1. Any other tag
			// falls through to layer 2, the far layer.
			if(backgroundTag == "BackGroundNear"){
				layer = 0;
			}else if(backgroundTag == "BackGroundMiddle"){
				layer = 1;
			}else{
				layer = 2;
			}
			// Change
			GameObject oldObj = backGroundNow[layer];
			// The two tile objects per layer are swapped rather than created. The old current tile
			// is emptied and placed at the current tile's x plus its width minus 4. For example,
			// with a 1024-wide sprite it goes 1020 to the right, so the tiles overlap by 4 units.
			backGroundNow[layer] = backGroundNext[layer];
			backGroundNext[layer] = oldObj;

			// Clear
			ClearAllChild(backGroundNext[layer]);

			// Move
			backGroundNext[layer].transform.localPosition = backGroundNow[layer].transform.localPosition + new Vector3(backGroundNext[layer].GetComponent<UISprite>().width-4,0,0);

			// Active Collider
			backGroundNext[layer].GetComponent<BoxCollider>().enabled = true;

			// Tag
			backGroundNext[layer].tag = backgroundTag;

			// Set Sprite
			switch(layer){
			// Depth keeps the layers in draw order: near is 110, middle is 2 and far is 0. Near
			// tiles therefore draw over the other two, and events at 115 draw over the near tile.
			case 0:
				backGroundNext[layer].GetComponent<UISprite>().spriteName = backGroundNearRandomNameList[nowWorld];
				backGroundNext[layer].GetComponent<UISprite>().depth = 110;
				break;
			case 1:
				backGroundNext[layer].GetComponent<UISprite>().spriteName = backGroundMiddleRandomNameList[nowWorld];
				backGroundNext[layer].GetComponent<UISprite>().depth = 2;
				break;
			case 2:
				backGroundNext[layer].GetComponent<UISprite>().spriteName = backGroundFarRandomNameList[nowWorld];
				backGroundNext[layer].GetComponent<UISprite>().depth = 0;
				break;
			}

			// Create Decorations
			CreateDecoration(layer,backGroundNext[layer]);

			// Events, enemies, NPCs, pickups, signs and traps are only generated for the near
			// layer. The other layers get decorations only.
			if(layer == 0){
				// Event Things Start Here
				bool storyEventNow = false;
				// Collects the indices of `storyEventPrefabData` entries that may appear now.
				List<int> storyEventCanRandomTemp = new List<int>();
				for(int i=0;i<storyEventPrefabData.Count;++i){
					// While the "NotElevenVersion" preference is anything other than "false", the
					// story event with prefab ID 5 is never a candidate.
					if(PlayerPrefs.GetString("NotElevenVersion") != "false" && storyEventPrefabData[i].storyEventPrefabID == 5){
						continue;
					}
					// An entry with a positive start equal to its end is a forced story event.
					// Once `coveredDistance` reaches that value, it replaces every other
					// candidate, ends the scan, and bypasses the 1-in-12 roll below.
					if(storyEventPrefabData[i].startDistance > 0f && storyEventPrefabData[i].startDistance == storyEventPrefabData[i].endDistance && storyEventPrefabData[i].startDistance <= coveredDistance ){
						storyEventCanRandomTemp.Clear();
						storyEventCanRandomTemp.Add(i);
						storyEventNow = true;
						break;
					}else if((storyEventPrefabData[i].worldLimit == -1 || storyEventPrefabData[i].worldLimit == nowWorld) && (storyEventPrefabData[i].startDistance <= coveredDistance) && (storyEventPrefabData[i].endDistance == 0 || coveredDistance <= storyEventPrefabData[i].endDistance)){
						storyEventCanRandomTemp.Add(i);
					}
				}


				// At most one of these four kinds of content goes on a tile, checked in priority
				// order: world change, big event, story event, then the regular event and enemy
				// logic.
				if(worldToChange){
					GameObject worldChange = NGUITools.AddChild(backGroundNext[layer], worldChangePrefab);
					worldChange.transform.localPosition = new Vector3(50,0,0);
				}else if(((int)(coveredDistance / (totalDistance/16))) > bigEventHappened && !nowSpeEventCreated){
					GameObject bigEvent = NGUITools.AddChild(backGroundNext[layer], GetEventPrefab(bigEventPrefabs[bigEventHappened].bigEventName,true));
					bigEvent.transform.localPosition = new Vector3(0,bigEventPrefabs[bigEventHappened].yPos,0);
					// Broadcasts a message whose method name carries the big event index, for
					// example "BigEventCreated1". It does not fail if no component handles it.
					SendMessage("BigEventCreated" + bigEventHappened.ToString(), SendMessageOptions.DontRequireReceiver);
					nowSpeEventCreated = true;

					// Blocks saving once a big event has been placed on the road.
					canSave = false;
					if(bigEvent.GetComponent<UISprite>() != null)
						bigEvent.GetComponent<UISprite>().depth = 115;
				}else if( ( Random.Range(0,12) == 0 || storyEventNow) && storyEventPrefabData.Count > 0 && storyEventCanRandomTemp.Count > 0){
					int storyRandomSelect = storyEventCanRandomTemp[Random.Range(0,storyEventCanRandomTemp.Count)];
					GameObject storyEvent = NGUITools.AddChild(backGroundNext[layer],storyEventPrefabs[storyEventPrefabData[storyRandomSelect].storyEventPrefabID]);
					storyEvent.transform.localPosition = new Vector3(0,storyEventPrefabData[storyRandomSelect].yPos,0);
					// The chosen entry is removed from the data list, so each story event can
					// appear only once.
					storyEventPrefabData.Remove(storyEventPrefabData[storyRandomSelect]);
				}else{
					// `eventRate` is this world's chance that a regular event is placed on the
					// tile.
					if( Random.Range(0.0f,1.0f) <= worldInfo[nowWorld].eventRate ){
						// World Limit and Range Limit
						List<int> eventRandomLimColl = new List<int>();
						// In world 0 at difficulty 0, negative water raises the chance of forcing
						// event index 1. For example, water -5 gives 5 × 0.04 = 0.2.
						if(nowWorld == 0 && gameDifficulty == 0 && player.GetComponent<Player>().water < 0 && Random.value <= (-player.GetComponent<Player>().water)*0.04f){
							eventRandomLimColl.Add(1);
						}else if(Random.value >= worldInfo[nowWorld].worldHouseRate){
							for(int i=0;i<eventPrefabData.Count;++i){
								if(eventPrefabData[i].worldLimit[nowWorld] && eventPrefabData[i].startDistance <= coveredDistance && (eventPrefabData[i].endDistance == 0 || coveredDistance <= eventPrefabData[i].endDistance)){
									eventRandomLimColl.Add(i);
								}
							}
						}else{
							for(int i=0;i<worldInfo[nowWorld].worldHouseID.Length;++i){
								if(eventPrefabData[worldInfo[nowWorld].worldHouseID[i]].startDistance <= coveredDistance && (eventPrefabData[worldInfo[nowWorld].worldHouseID[i]].endDistance == 0 || coveredDistance <= eventPrefabData[worldInfo[nowWorld].worldHouseID[i]].endDistance)){
									eventRandomLimColl.Add(worldInfo[nowWorld].worldHouseID[i]);
								}
							}
						}
						if(eventRandomLimColl.Count > 0){
							int eventRandomSelect = eventRandomLimColl[Random.Range(0,eventRandomLimColl.Count)];
							// While `noEnemyTime` is positive, one unit is spent and enemy events
							// are rerolled out of the list. The last remaining candidate is kept
							// even if it is an enemy.
							if(noEnemyTime > 0) {
								--noEnemyTime;
								while(eventPrefabData[eventRandomSelect].isEnemy && eventRandomLimColl.Count > 1){
									eventRandomLimColl.Remove(eventRandomSelect);
									eventRandomSelect = eventRandomLimColl[Random.Range(0,eventRandomLimColl.Count)];
								}
							}
							lastEventEnemy = false;
							GameObject eventThing;
							// Events that are not `beforePlayer` are children of the tile, so
							// their x is local to it. `beforePlayer` events go under `pickUps` and
							// need the tile's x added.
							if(!eventPrefabData[eventRandomSelect].beforePlayer){
								eventThing = NGUITools.AddChild(backGroundNext[layer],GetEventPrefab(eventPrefabData[eventRandomSelect].eventName,false));
								if(eventThing.GetComponent<UISprite>() != null)
									eventThing.GetComponent<UISprite>().depth = 115;
								// A random x keeps the event inside 80% of the tile. For example,
								// a tile 1000 wide and an event 200 wide give x between −300 and
								// 300.
								if(!eventPrefabData[eventRandomSelect].useXPos)
									eventThing.transform.localPosition = new Vector3(Random.Range(-0.4f * backGroundNext[layer].GetComponent<UISprite>().width + 0.5f * eventThing.GetComponent<UISprite>().width, 0.4f * backGroundNext[layer].GetComponent<UISprite>().width - 0.5f * eventThing.GetComponent<UISprite>().width ),eventPrefabData[eventRandomSelect].yPos,0);
								else
									eventThing.transform.localPosition = new Vector3(eventPrefabData[eventRandomSelect].xPos,eventPrefabData[eventRandomSelect].yPos,0);
							}else{
								eventThing = NGUITools.AddChild(pickUps,GetEventPrefab(eventPrefabData[eventRandomSelect].eventName,false));
								// Depth grows as y falls, so lower objects draw over higher ones.
								// For example, a tile height of 640 with yPos −200 gives −320 +
								// 200 = −120, and yPos −300 gives −20.
								if(eventThing.GetComponent<UISprite>() != null)
									eventThing.GetComponent<UISprite>().depth = (int)(-0.5f * backGroundNext[layer].GetComponent<UISprite>().height - eventPrefabData[eventRandomSelect].yPos);
								if(!eventPrefabData[eventRandomSelect].useXPos)
									eventThing.transform.localPosition = new Vector3(backGroundNext[layer].transform.localPosition.x + Random.Range(-0.4f * backGroundNext[layer].GetComponent<UISprite>().width + 0.5f * eventThing.GetComponent<UISprite>().width, 0.4f * backGroundNext[layer].GetComponent<UISprite>().width - 0.5f * eventThing.GetComponent<UISprite>().width ),eventPrefabData[eventRandomSelect].yPos,0);
								else
									eventThing.transform.localPosition = new Vector3(backGroundNext[layer].transform.localPosition.x + eventPrefabData[eventRandomSelect].xPos,eventPrefabData[eventRandomSelect].yPos,0);
							}

							// A paper pickup may be spawned 20 units above the event in the same
							// parent and one depth higher. It gets a random index into
							// `randomPaperText`.
							if(Random.value <= randomPaperRate && randomPaperText.Count > 0){
								GameObject mailObj = NGUITools.AddChild(eventThing.transform.parent.gameObject,paperPrefab);
								mailObj.GetComponent<UISprite>().depth = eventThing.GetComponent<UISprite>().depth + 1;
								mailObj.GetComponent<UISprite>().transform.localPosition = eventThing.transform.localPosition + new Vector3(0,20,0);
								mailObj.GetComponent<PickUp>().textInfoID = Random.Range(0,randomPaperText.Count);
							}

							if(Random.value <= randomCakeBookRate){
								GameObject mooncakeObj = NGUITools.AddChild(eventThing.transform.parent.gameObject,mooncakePrefab);
								mooncakeObj.GetComponent<UISprite>().depth = eventThing.GetComponent<UISprite>().depth + 1;
								mooncakeObj.GetComponent<UISprite>().transform.localPosition = eventThing.transform.localPosition + new Vector3(0,20,0);
								// `itemID` is a random value from −41 to −46, because the upper
								// bound of `Random.Range(1,7)` is exclusive.
								mooncakeObj.GetComponent<PickUp>().itemID = -40 - Random.Range(1,7);
							}

							// Records whether this event was an enemy. In world 0 at difficulty 0
							// that lowers the enemy chance below.
							if(eventPrefabData[eventRandomSelect].isEnemy) {
								lastEventEnemy = true;
							}else lastEventEnemy = false;

							// Events flagged `noEnemy` add one unit of `noEnemyTime`, which
							// suppresses the next enemy roll.
							if(eventPrefabData[eventRandomSelect].noEnemy) {
								++noEnemyTime;
							}

							//Create Event Sub Object
							if(eventThing.GetComponent<EventPointData>() != null){
								// NPC FROM EVENT
								if(eventThing.GetComponent<EventPointData>().eventName == "沙漠村庄")
								{
									// Certain named events bring extra characters. This one gets 2
									// or 3 copies of `NPCPrefabData[6]`, spread over ±1 event
									// width around the event's x.
									int npcNum = Random.Range(2,4);
									for(int j=0;j<npcNum;++j)
									{
										GameObject speNPC = NGUITools.AddChild(backGroundNext[layer],GetEventPrefab(NPCPrefabData[6].eventName,false));
										speNPC.transform.localPosition = new Vector3(eventThing.transform.localPosition.x,0f,0f) +  new Vector3(Random.Range(-1f * eventThing.GetComponent<UISprite>().width, 1f * eventThing.GetComponent<UISprite>().width),NPCPrefabData[6].yPos,0f);
										speNPC.transform.localPosition = new Vector3(speNPC.transform.localPosition.x,speNPC.transform.localPosition.y,NPCZorder);
										NPCZorder -= 0.01f;
										// NPCZorder steps down by 0.01 for each placed character
										// so that each one sits at its own z, and wraps back to
										// -0.01 once it reaches -1.
										if(NPCZorder <= -1f)
											NPCZorder = -0.01f;
									}
								}
								if(eventThing.GetComponent<EventPointData>().eventName == "难民营地")
								{
									int npcNum = Random.Range(2,4);
									for(int j=0;j<npcNum;++j)
									{
										// This named event uses `NPCPrefabData[0]` and a narrower
										// spread of ±0.4 event width.
										GameObject speNPC = NGUITools.AddChild(backGroundNext[layer],GetEventPrefab(NPCPrefabData[0].eventName,false));
										speNPC.transform.localPosition = new Vector3(eventThing.transform.localPosition.x,0f,0f) +  new Vector3(Random.Range(-0.4f * eventThing.GetComponent<UISprite>().width, 0.4f * eventThing.GetComponent<UISprite>().width),NPCPrefabData[0].yPos,0f);
										speNPC.transform.localPosition = new Vector3(speNPC.transform.localPosition.x,speNPC.transform.localPosition.y,NPCZorder);
										NPCZorder -= 0.01f;
										if(NPCZorder <= -1f)
											NPCZorder = -0.01f;
									}

								}
								
								if(eventThing.GetComponent<EventPointData>().eventName == "前哨站")
								{
									// For this named event, a coin flip chooses between 1–3
									// friendly `NPCPrefabData[2]` characters and 1–3
									// `enemyPrefabData[2]` enemies.
									if(Random.Range(0,2) == 0)
									{
										int npcNum = Random.Range(1,4);
										for(int j=0;j<npcNum;++j)
										{
											GameObject speNPC = NGUITools.AddChild(backGroundNext[layer],GetEventPrefab(NPCPrefabData[2].eventName,false));
											speNPC.transform.localPosition = new Vector3(eventThing.transform.localPosition.x,0f,0f) +  new Vector3(Random.Range(-0.4f * eventThing.GetComponent<UISprite>().width, 0.4f * eventThing.GetComponent<UISprite>().width),NPCPrefabData[2].yPos,0f);
											speNPC.transform.localPosition = new Vector3(speNPC.transform.localPosition.x,speNPC.transform.localPosition.y,NPCZorder);
											NPCZorder -= 0.01f;
											if(NPCZorder <= -1f)
												NPCZorder = -0.01f;
										}
									}else{
										int enemyNum = Random.Range(1,4);
										for(int j=0;j<enemyNum;++j)
										{
											GameObject speNPC = NGUITools.AddChild(backGroundNext[layer],GetEventPrefab(enemyPrefabData[2].eventName,false));
											speNPC.transform.localPosition = new Vector3(eventThing.transform.localPosition.x,0f,0f) +  new Vector3(Random.Range(-0.4f * eventThing.GetComponent<UISprite>().width, 0.4f * eventThing.GetComponent<UISprite>().width),enemyPrefabData[2].yPos,0f);
											speNPC.transform.localPosition = new Vector3(speNPC.transform.localPosition.x,speNPC.transform.localPosition.y,NPCZorder);
											NPCZorder -= 0.01f;
											if(NPCZorder <= -1f)
												NPCZorder = -0.01f;
										}

									} 
								}
							}

						}
					}else{
						// A tile with no regular event clears the enemy streak flag.
						lastEventEnemy = false;
					}	

					// NPC && Enemy Create Set
					bool enemyHappenThisTime = false;
					// Pending `noEnemyTime` skips the enemy roll entirely. Otherwise the chance is
					// `enemyRate`, cut to 60% right after an enemy in world 0 at difficulty 0. For
					// example, an `enemyRate` of 0.5 becomes 0.3.
					if(noEnemyTime > 0)
						--noEnemyTime;
					else if(Random.Range(0.0f,1.0f) <= worldInfo[nowWorld].enemyRate*((lastEventEnemy && nowWorld == 0 && gameDifficulty == 0) ? 0.6f : 1.0f)){
						enemyHappenThisTime = true;
						lastEventEnemy = true;
						CreateEnemy();
						// A second enemy spawns with chance (0.2 + 0.1 × difficulty, minus 0.1 in
						// world 0 at difficulty 0) × `enemyRate`. At difficulty 1 with `enemyRate`
						// 0.5, that is 0.3 × 0.5 = 0.15.
						if(Random.Range(0.0f,1.0f) <= (0.2f+0.1f*gameDifficulty-((nowWorld == 0 && gameDifficulty == 0)?0.1f:0f))*worldInfo[nowWorld].enemyRate){
							CreateEnemy();
						}
					}
					// NPCs are only rolled on tiles where no enemy spawned. A second NPC has a
					// chance of 0.35 × `NPCRate`.
					if(!enemyHappenThisTime && Random.Range(0.0f,1.0f) <= worldInfo[nowWorld].NPCRate){
						CreateNpc();
						if(Random.Range(0.0f,1.0f) <= 0.35f*worldInfo[nowWorld].NPCRate){
							CreateNpc();
						}
					}

					// Enemy Flag
					if(Random.value < (enemyDistance < coveredDistance ? enemyFlagRate[nowWorld] : 0.15f)){
						// The flag chance is `enemyFlagRate[nowWorld]` once `coveredDistance` has
						// passed `enemyDistance`, and 0.15 before that. The flag is drawn at depth
						// 199, above the events.
						GameObject flag = NGUITools.AddChild(backGroundNext[layer],flagPrefab);
						flag.GetComponent<UISprite>().depth = 199;
						flag.transform.localPosition = new Vector3(Random.Range(-0.4f * backGroundNext[layer].GetComponent<UISprite>().width + 0.5f * flag.GetComponent<UISprite>().width, 0.4f * backGroundNext[layer].GetComponent<UISprite>().width - 0.5f * flag.GetComponent<UISprite>().width ),-155,0);
					}

					// Spe Create Set
					if(nowWorld == 3 && Random.Range(0,3) != 0 && Random.Range(0,2000) <= infamy){
						// In world 3, police appear on a 2-in-3 roll that also passes the infamy
						// check. That check succeeds with probability (infamy + 1)/2000, reaching
						// certainty at 1999.
						CreateSpePolice();
					}

					// Worlds 0 to 2 may get an army group, with a chance set by `CountISRate`.
					if(nowWorld < 3 && CountISRate()){
						CreateISArmy();
					}


				}


				// PickUp Random Create
				List<int> pickupRandomLimColl = new List<int>();
				// Only pickups allowed in the current world are candidates.
				for(int i=0;i<pickupPrefabs.Count;++i){
					if(pickupPrefabs[i].worldLimit[nowWorld]){
						pickupRandomLimColl.Add(i);
					}
				}
				// The upper bound is exclusive. Difficulty 0 gives 0–5 pickups and difficulty 2
				// gives 0–3.
				int pickupRandomNum = Random.Range(0,6-gameDifficulty);
				for(int i=0;i<pickupRandomNum;++i){
					int pickupRandomSelect = pickupRandomLimColl[Random.Range(0,pickupRandomLimColl.Count)];
					GameObject pickupObject = NGUITools.AddChild(pickUps,pickupPrefabs[pickupRandomSelect].pickupPrefab);
					// y lies between 40 units above the screen's bottom edge and −180. For
					// example, an `activeHeight` of 720 gives −320 to −180.
					float yPos = Random.Range(-0.5f * GameObject.Find("UI Root").GetComponent<UIRoot>().activeHeight+40,-180);
					float scaleNum = Random.Range(0.85f*(1.0f),1.15f*(1.0f));
					// Pickups are children of `pickUps`, so the tile's x is added. They can land
					// anywhere across the full tile width, and their scale varies from 85% to
					// 115%.
					pickupObject.transform.localPosition = new Vector3(backGroundNext[layer].transform.localPosition.x + Random.Range(-0.5f*backGroundNext[layer].GetComponent<UISprite>().width,0.5f*backGroundNext[layer].GetComponent<UISprite>().width),yPos,pickupObject.transform.localPosition.z);
					pickupObject.transform.localScale *= scaleNum;
					if(pickupObject.GetComponent<UISprite>() != null)
						pickupObject.GetComponent<UISprite>().depth = (int)(-0.5f * backGroundNext[layer].GetComponent<UISprite>().height - yPos);
				}
				// A sign is placed at the world's near-decoration height, anywhere across the
				// tile.
				if(Random.value < worldInfo[nowWorld].signRate){
					CreateSign(new Vector3(Random.Range(-0.5f * backGroundNext[layer].GetComponent<UISprite>().width,0.5f * backGroundNext[layer].GetComponent<UISprite>().width),worldInfo[nowWorld].worldNearDecorationYPos,0));
				}
				// Rebel traps only appear while the "NotElevenVersion" preference is exactly
				// "false". They sit at y −180, with depth derived from y in the same way as
				// pickups.
				if(Random.value < worldInfo[nowWorld].rebelTrapRate && PlayerPrefs.GetString("NotElevenVersion") == "false"){
					GameObject trap = NGUITools.AddChild(pickUps,rebelTrapPrefab);
					trap.transform.localPosition = new Vector3(backGroundNext[layer].transform.localPosition.x + Random.Range(-0.4f * backGroundNext[layer].GetComponent<UISprite>().width + 0.5f * trap.GetComponent<UISprite>().width, 0.4f * backGroundNext[layer].GetComponent<UISprite>().width - 0.5f * trap.GetComponent<UISprite>().width ),-180f,0);
					trap.GetComponent<UISprite>().depth = (int)(-0.5f * backGroundNext[layer].GetComponent<UISprite>().height - trap.transform.localPosition.y);
				}
			}
		}

		// Releases loaded assets that are no longer referenced, such as prefabs loaded by
		// `GetEventPrefab` for tiles that were cleared.
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Loads a prefab by name from the Resources folder for big events or for ordinary events.
	/// Returns null if nothing exists at that path.
	/// </summary>
	public GameObject GetEventPrefab(string eventName,bool bigEvent){
		return Resources.Load((bigEvent?BigEventPrefabFloder:EventPrefabFloder) + eventName) as GameObject;
	}

	/// <summary>
	/// Destroys every child of the given object. Unity's `Destroy` removes them at the end of the
	/// frame, so the children are still present until then.
	/// </summary>
	public void ClearAllChild(GameObject parent){
		for(int i=parent.transform.childCount-1;i>=0;--i){
			Destroy(parent.transform.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Adds a sign sprite, with a random suffix from 0 to 9, to the near tile from the
	/// "IndoorScene" atlas. When the Language preference is "CN", sign names are prefixed with
	/// "csign" instead of "sign".
	/// </summary>
	private void CreateSign(Vector3 localPos){
		UIAtlas speAtlas = (UIAtlas)Resources.Load("IndoorScene", typeof(UIAtlas));
		string signName = PlayerPrefs.GetString("Language") == "CN" ? "csign" : "sign";
		UISprite sign = NGUITools.AddSprite(backGroundNext[0],speAtlas,signName + Random.Range(0,10).ToString());
		sign.depth = 114;
		sign.MakePixelPerfect();
		// A bottom pivot makes `localPos` the sign's base, so it stands on the decoration line.
		sign.pivot = UIWidget.Pivot.Bottom;
		sign.transform.localPosition = localPos; 
	}

	/// <summary>
	/// Returns true only while `enemyDistance` is still ahead of `coveredDistance`, on a coin flip,
	/// and when the remaining gap is at least a roll from 0 to 14. A gap of 5 passes that roll 6
	/// times in 15, and a gap of 15 or more always passes.
	/// </summary>
	private bool CountISRate(){
		if(enemyDistance >= coveredDistance && Random.Range(0,2) == 0 && enemyDistance - coveredDistance >= Random.Range(0,15)){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Places one army unit at y −160 within 80% of the near tile and gives it the next
	/// `NPCZorder`.
	/// </summary>
	private void CreateISArmy(){

		GameObject ISObj = NGUITools.AddChild(backGroundNext[0],speISPrefab);
		ISObj.transform.localPosition = new Vector3(Random.Range(-0.4f * backGroundNext[0].GetComponent<UISprite>().width,0.4f * backGroundNext[0].GetComponent<UISprite>().width),-160f,0f);
		ISObj.transform.localPosition = new Vector3(ISObj.transform.localPosition.x,ISObj.transform.localPosition.y,NPCZorder);
		NPCZorder -= 0.01f;
		if(NPCZorder <= -1f)
			NPCZorder = -0.01f;
		// This adds 0 to 4 extra units, each 50 further along from the first unit's position.
		for(int i=Random.Range(0,5);i>0;--i){
			// The follower at step i lands 50 × i units to the right of the first unit, because
			// the helper adds another 50. With 3 followers they sit at +150, +100 and +50.
			CreateISArmy(ISObj.transform.localPosition + new Vector3(50*(i-1),0,0));
		}

	}

	/// <summary>
	/// Places a follower 50 units right of `preISPos`. The z of `preISPos` is replaced by the next
	/// `NPCZorder`.
	/// </summary>
	private void CreateISArmy(Vector3 preISPos){
		GameObject ISObj = NGUITools.AddChild(backGroundNext[0],speISPrefab);
		ISObj.transform.localPosition = preISPos + new Vector3(50,0,0);
		ISObj.transform.localPosition = new Vector3(ISObj.transform.localPosition.x,ISObj.transform.localPosition.y,NPCZorder);
		NPCZorder -= 0.01f;
		if(NPCZorder <= -1f)
			NPCZorder = -0.01f;
	}

	/// <summary>
	/// Spawns a police unit, then possibly a chain of followers. Each passes a 2-in-3 roll and the
	/// infamy roll, so an infamy of 999 continues the chain about one time in three per step.
	/// </summary>
	private void CreateSpePolice(){
		GameObject policeObj = NGUITools.AddChild(backGroundNext[0],spePolicePrefab);
		policeObj.transform.localPosition = new Vector3(Random.Range(-0.4f * backGroundNext[0].GetComponent<UISprite>().width,0.4f * backGroundNext[0].GetComponent<UISprite>().width),-160f,0f);
		policeObj.transform.localPosition = new Vector3(policeObj.transform.localPosition.x,policeObj.transform.localPosition.y,NPCZorder);
		NPCZorder -= 0.01f;
		if(NPCZorder <= -1f)
			NPCZorder = -0.01f;
		if(Random.Range(0,3) != 0 && Random.Range(0,2000) <= infamy){
			CreateSpePolice(policeObj.transform.localPosition);
		}
	}
	/// <summary>
	/// Each chained unit is placed 50 units right of the previous one and rolls again to continue
	/// the chain.
	/// </summary>
	private void CreateSpePolice(Vector3 prePolicePos){
		GameObject policeObj = NGUITools.AddChild(backGroundNext[0],spePolicePrefab);
		policeObj.transform.localPosition = prePolicePos + new Vector3(50,0,0);
		policeObj.transform.localPosition = new Vector3(policeObj.transform.localPosition.x,policeObj.transform.localPosition.y,NPCZorder);
		NPCZorder -= 0.01f;
		if(NPCZorder <= -1f)
			NPCZorder = -0.01f;
		if(Random.Range(0,3) != 0 && Random.Range(0,2000) <= infamy){
			CreateSpePolice(policeObj.transform.localPosition);
		}
	}

	/// <summary>
	/// Picks a random enemy allowed in this world and distance window and places it on the near
	/// tile. It does nothing if no enemy qualifies.
	/// </summary>
	private void CreateEnemy(){
		List<int> enemyRandomLimColl = new List<int>();
		for(int i=0;i<enemyPrefabData.Count;++i){
			if(enemyPrefabData[i].worldLimit[nowWorld] && enemyPrefabData[i].startDistance <= coveredDistance && (enemyPrefabData[i].endDistance == 0 || coveredDistance <= enemyPrefabData[i].endDistance)){
				// Unless the preference is exactly "false", an enemy whose prefab `NPC` component
				// has that name is left out. The prefab is loaded to read the name.
				if(PlayerPrefs.GetString("NotElevenVersion") != "false" && GetEventPrefab(enemyPrefabData[i].eventName,false).GetComponent<NPC>().NPCName == "叛军儿童兵"){
					continue;
				}
				enemyRandomLimColl.Add(i);
			}
		}
		if(enemyRandomLimColl.Count > 0){
			int enemySelect = enemyRandomLimColl[Random.Range(0,enemyRandomLimColl.Count)];
			GameObject enemyObj = NGUITools.AddChild(backGroundNext[0],GetEventPrefab(enemyPrefabData[enemySelect].eventName,false));
			float xPos;
			// A fixed `xPos` from the data wins. Otherwise x is random within 80% of the tile.
			if(enemyPrefabData[enemySelect].useXPos){
				xPos = enemyPrefabData[enemySelect].xPos;
			}else{
				xPos = Random.Range(-0.4f * backGroundNext[0].GetComponent<UISprite>().width,0.4f * backGroundNext[0].GetComponent<UISprite>().width);
			}
			enemyObj.transform.localPosition = new Vector3(xPos,enemyPrefabData[enemySelect].yPos,0f);
			// Decoration-tagged spawns keep z at 0 and do not use up an `NPCZorder` step.
			if(enemyObj.CompareTag("Decoration")){
				return;
			}
			enemyObj.transform.localPosition = new Vector3(enemyObj.transform.localPosition.x,enemyObj.transform.localPosition.y,NPCZorder);
			NPCZorder -= 0.01f;
			if(NPCZorder <= -1f)
				NPCZorder = -0.01f;
		}
		
	}
	/// <summary>
	/// Same selection and placement as `CreateEnemy`, for NPCs, but without the name filter and
	/// always with a random x.
	/// </summary>
	private void CreateNpc(){
		List<int> npcRandomLimColl = new List<int>();
		for(int i=0;i<NPCPrefabData.Count;++i){
			if(NPCPrefabData[i].worldLimit[nowWorld] && NPCPrefabData[i].startDistance <= coveredDistance && (NPCPrefabData[i].endDistance == 0 || coveredDistance <= NPCPrefabData[i].endDistance)){
				npcRandomLimColl.Add(i);
			}
		}
		if(npcRandomLimColl.Count > 0){
			int npcSelect = npcRandomLimColl[Random.Range(0,npcRandomLimColl.Count)];
			GameObject npcObj = NGUITools.AddChild(backGroundNext[0],GetEventPrefab(NPCPrefabData[npcSelect].eventName,false));
			npcObj.transform.localPosition = new Vector3(Random.Range(-0.4f * backGroundNext[0].GetComponent<UISprite>().width,0.4f * backGroundNext[0].GetComponent<UISprite>().width),NPCPrefabData[npcSelect].yPos,0f);
			// Decoration-tagged NPCs keep z at 0 and do not advance `NPCZorder`.
			if(npcObj.CompareTag("Decoration")){
				return;
			}
			npcObj.transform.localPosition = new Vector3(npcObj.transform.localPosition.x,npcObj.transform.localPosition.y,NPCZorder);
			NPCZorder -= 0.01f;
			if(NPCZorder <= -1f)
				NPCZorder = -0.01f;
		}
	}

	/// <summary>
	/// Fills a tile with scenery. Layer 0 gets near decorations on the tile plus foreground
	/// decorations under `mostNearDecoration`. Layer 1 gets middle decorations. Layer 2 gets none.
	/// </summary>
	private void CreateDecoration(int layer,GameObject parent){
		int num;
		int randomLimRandom;
		if(layer == 0){
			// Near 
			string prefabSuffix;
			List<int> decorationRandomLimColl = new List<int>();
			for(int j=0;j<nearDecorationData.Length;++j){
				if(nearDecorationData[j].worldLimit == nowWorld){
					decorationRandomLimColl.Add(j);
				}
			}
			if(decorationRandomLimColl.Count > 0){
				// The count is the world's base number minus 2 up to plus 2. For example, a base
				// of 5 gives 3 to 7.
				num = Random.Range(worldInfo[nowWorld].worldNearDecorationNum - 2,worldInfo[nowWorld].worldNearDecorationNum + 3);
				for(int j=0;j<num;++j){
					randomLimRandom = decorationRandomLimColl[Random.Range(0,decorationRandomLimColl.Count)];
					// A `randomNameNum` greater than 0 picks one numbered variant, from 0 to
					// `randomNameNum` − 1, appended to the name.
					if(nearDecorationData[randomLimRandom].randomNameNum == 0)
						prefabSuffix = nearDecorationData[randomLimRandom].decorationName;
					else
						prefabSuffix = nearDecorationData[randomLimRandom].decorationName + Random.Range(0,nearDecorationData[randomLimRandom].randomNameNum).ToString();
					if(!nearDecorationData[randomLimRandom].beforePlayer){
						// A `speYPos` of 0 means a random y at the world line from −1 to +1.
						// Otherwise the fixed `speYPos` is used, with `forceDepth` passed only
						// when it is not 0.
						if(nearDecorationData[randomLimRandom].speYPos == 0){
							CreateOneDecoration(parent,prefabSuffix,worldInfo[nowWorld].worldNearDecorationYPos - 1,worldInfo[nowWorld].worldNearDecorationYPos + 2,nearDecorationData[randomLimRandom].baseScale,false);
						}else if(nearDecorationData[randomLimRandom].forceDepth == 0){
							CreateOneDecoration(parent,prefabSuffix,nearDecorationData[randomLimRandom].speYPos,nearDecorationData[randomLimRandom].speYPos,nearDecorationData[randomLimRandom].baseScale,false);
						}else{
							CreateOneDecoration(parent,prefabSuffix,nearDecorationData[randomLimRandom].speYPos,nearDecorationData[randomLimRandom].speYPos,nearDecorationData[randomLimRandom].baseScale,false,nearDecorationData[randomLimRandom].forceDepth);
						}
					}else{
						int yPos;
						// When `speYPosMin` is set, y is drawn from `speYPosMin` to `speYPos`
						// inclusive, because the integer upper bound is raised by 1.
						if(nearDecorationData[randomLimRandom].speYPosMin == 0){
							yPos = nearDecorationData[randomLimRandom].speYPos;
						}else{
							yPos = Random.Range(nearDecorationData[randomLimRandom].speYPosMin, nearDecorationData[randomLimRandom].speYPos + 1);
						}
						CreateOneDecorationBeforePlayer(parent,prefabSuffix,yPos,nearDecorationData[randomLimRandom].baseScale,false);
					}
				}
			}

			List<int> meDecorationRandomLimColl = new List<int>();
			for(int j=0;j<mostNearDecorationData.Length;++j){
				if(mostNearDecorationData[j].worldLimit == nowWorld){
					meDecorationRandomLimColl.Add(j);
				}
			}
			if(meDecorationRandomLimColl.Count > 0){
				// Foreground pieces, 3 to 6 per tile, go under `mostNearDecoration` at depth 999,
				// above everything else. The tile's x is added to keep them aligned with it.
				num = Random.Range(3,7);
				for(int j=0;j<num;++j){
					randomLimRandom = meDecorationRandomLimColl[Random.Range(0,meDecorationRandomLimColl.Count)];
					if(mostNearDecorationData[randomLimRandom].randomNameNum == 0)
						prefabSuffix = mostNearDecorationData[randomLimRandom].decorationName;
					else
						prefabSuffix = mostNearDecorationData[randomLimRandom].decorationName + Random.Range(0,mostNearDecorationData[randomLimRandom].randomNameNum).ToString();
					UIAtlas speAtlas = (UIAtlas)Resources.Load("IndoorScene", typeof(UIAtlas));
					UISprite decoration = NGUITools.AddSprite(mostNearDecoration,speAtlas,prefabSuffix);
					decoration.pivot = UIWidget.Pivot.Bottom;
					decoration.depth = 999;
					// y lies 10 to 50 units below the screen's bottom edge. With the bottom pivot,
					// only the upper part of each piece shows.
					decoration.transform.localPosition = new Vector3(parent.transform.localPosition.x + Random.Range(-0.5f * parent.GetComponent<UISprite>().width, 0.5f * parent.GetComponent<UISprite>().width),-0.5f * GameObject.Find("UI Root").GetComponent<UIRoot>().activeHeight + Random.Range(-50,-10),0);
					decoration.MakePixelPerfect();
					decoration.transform.localScale *= Random.Range(0.9f,1.05f);
					// Each piece is mirrored horizontally about half the time.
					decoration.flip = Random.Range(0,2) == 1 ? UIBasicSprite.Flip.Nothing : UIBasicSprite.Flip.Horizontally;
				}				
			}


		}else if(layer == 1){
			List<int> meDecorationRandomLimColl = new List<int>();
			for(int j=0;j<middleDecorationData.Length;++j){
				if(middleDecorationData[j].worldLimit == nowWorld){
					meDecorationRandomLimColl.Add(j);
				}
			}
			if(meDecorationRandomLimColl.Count > 0){
				num = Random.Range(3,7);
				for(int j=0;j<num;++j){
					randomLimRandom = meDecorationRandomLimColl[Random.Range(0,meDecorationRandomLimColl.Count)];
					// Middle pieces get a random y in the world's middle band and 75% to 110% of
					// their base scale.
					CreateOneDecoration(parent,middleDecorationData[randomLimRandom].decorationName,worldInfo[nowWorld].worldMiddleDecorationYPosMin,worldInfo[nowWorld].worldMiddleDecorationYPosMax,middleDecorationData[randomLimRandom].baseScale * Random.Range(0.75f,1.1f),true);
				}
			}
		}

	}

	/// <summary>
	/// Starts a defence animation when the player presses the button.
	/// </summary>
	public void DefenceButtonClicked(){
		// The defence only starts when there is no `GameStartController` on this object, the
		// player is alive, the world is not changing, and track 1 is not playing "Hit".
		if(GetComponent<GameStartController>() == null && !playerDead && !worldIsChanging && (player.GetComponent<Player>().skeletonAnimation.state.GetCurrent(1) == null || player.GetComponent<Player>().skeletonAnimation.state.GetCurrent(1).animation.name != "Hit")){
			// Outside a fight the player is stopped first.
			if(!fighting){
				PlayerStop();
			}
			player.GetComponent<Player>().skeletonAnimation.timeScale = 1f;
			// Plays "Defence1" or "Defence2" once on track 1, after resetting a time scale that
			// may have been changed elsewhere.
			player.GetComponent<Player>().skeletonAnimation.state.SetAnimation(1,"Defence" + Random.Range(1,3).ToString(),false);
			NGUITools.PlaySound(Resources.Load("Sound/StartDefence") as AudioClip,0.5f);
		}
	}
}
