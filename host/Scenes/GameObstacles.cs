// Obstacles that stop the hero until passed (the broken bridge, the cactus thicket, the barbed-wire net, the rebels'
// trap), and the deserters' camp: its bait, the ambush's fighters and the leader who begs for his life.
using UnityEngine;
using static Host.Build;

namespace Host
{
	internal static partial class Scenes
	{
		static void ObstacleEvents(GameController gc)
		{
			RoadEvent("断桥", () => Obstacle("断桥", "桥断了一半，桥下水流湍急", Choice("趟过", "CrossBridge", Attributes.None, 100, 1), Choice("跃过", "JumpBridge", Attributes.agl, 50), Choice("修理", "RepairBridge", Attributes.inte, 50)));
			RoadEvent("仙人掌丛", () => Obstacle("仙人掌丛", "一大片仙人掌挡住了去路", Choice("劈砍", "CutCactus", Attributes.str, 50), Choice("绕路", "GoOtherRoadCactus", Attributes.None, 100, 1), Choice("闯过", "ManagePassCactus", Attributes.agl, 50)));
			RoadEvent("铁丝网", () => Obstacle("铁丝网", "一道铁丝网拦住了公路", Choice("剪断", "CutNet", Attributes.str, 50), Choice("绕路", "GoOtherRoadNet", Attributes.None, 100, 1), Choice("翻越", "ManagePassNet", Attributes.agl, 50)));
			DeserterCamp();
			// The bridge may be on any road, the cactus in the desert, the net and the deserters in the war zone.
			foreach ((string name, int world) in new[] { ("断桥", -1), ("仙人掌丛", 0), ("铁丝网", 1), ("逃兵营地", 1) })
			{
				EventPrefabData placed = Placed(name, -150);
				if (world >= 0)
				{
					placed.worldLimit = new bool[4];
					placed.worldLimit[world] = true;
				}
				gc.eventPrefabData.Add(placed);
			}
		}

		// An obstacle holds the hero (forceStop) until a choice's success hides noGoIcon and goes on.
		static GameObject Obstacle(string name, string describe, params EventChoice[] choices)
		{
			GameObject go = EventPoint(name, describe, choices);
			go.GetComponent<EventPointData>().forceStop = true;
			return go;
		}

		// The rebels' trap, placed in the pick-ups by worldInfo.rebelTrapRate; solving it shows it broken.
		static GameObject RebelTrap()
		{
			return Prefab(() => Obstacle("叛军陷阱", "叛军在路上布下的陷阱", Choice("硬闯", "GoThroughRebelTrap", Attributes.None, 100, 1), Choice("破解", "SolveRebelTrap", Attributes.inte, 50)));
		}

		// The camp offers food, drink and a bed, but its three men ("Deserter1..3") plan to rob the sleeper: sleeping,
		// or overhearing them, brings the ambush (FightDeserter): two fighters, then the leader, who begs; his talk
		// clears the camp and ends with his new choices (spare him, attack, watch).
		static void DeserterCamp()
		{
			RoadEvent("逃兵营地", () =>
			{
				GameObject camp = EventPoint("逃兵营地", "几个逃兵围着火堆，招呼你过去歇歇脚",
					Choice("吃零食", "EatDeserter", Attributes.None, 100, 1), Choice("喝饮料", "DrinkDeserter", Attributes.None, 100, 1),
					Choice("睡觉", "SleepDeserter", Attributes.None, 100, 1), Choice("偷听", "ListenDeserter", Attributes.inte, 50, 1));
				for (int i = 1; i <= 3; i++)
					Sprite("Deserter" + i, camp, "Deserter").transform.localPosition = new Vector3(-120f + 60f * i, 0f, 0f);
				return camp;
			});
			Resource("DeserterFighter", () => BlankPerson(Person("逃兵", true, Choice("战斗", "StartFightButtonClicked"))));
			Resource("DeserterLeader", () => BlankPerson(Talker("逃兵头目", new[]
			{
				Line("别打了！我投降！", false, "DestroyDeserter"),
				Line("你们为什么要害我？", true),
				Line("我们也是被战争逼的，求求你饶我一命吧", false, "DeserterLeaderTalkEnd")
			}, Choice("交谈", "TalkNPC"))));
		}

		static GameObject BlankPerson(GameObject person)
		{
			BlankArt(person);
			return person;
		}
	}
}
