// What the road places in the "Game" scene: event points, NPCs and enemies, pick-ups, big and story events, the
// road sign of a world change, registered for the Resources paths the code loads them from.
using System;
using System.Collections.Generic;
using UnityEngine;
using static Host.Build;

namespace Host
{
	internal static partial class Scenes
	{
		/// <summary>
		/// A new array on each call, so changing one entry's limit, as RoadContent does for index
		/// 7, leaves the others alone.
		/// </summary>
		static bool[] AllWorlds()
		{
			return new[] { true, true, true, true };
		}

		/// <summary>
		/// Placement at height yPos, allowed in all four worlds.
		/// </summary>
		static EventPrefabData Placed(string name, int yPos, bool isEnemy = false)
		{
			EventPrefabData d = new EventPrefabData();
			d.eventName = name;
			d.yPos = yPos;
			d.isEnemy = isEnemy;
			d.worldLimit = AllWorlds();
			return d;
		}

		// An event point on the road: its name, description and choices.
		static GameObject EventPoint(string name, string describe, params EventChoice[] choices)
		{
			// A 200 by 200 sprite named after the event, tagged EventPoint, with a matching box
			// collider. The little-event lists start empty and forceStop is off.
			GameObject go = Sprite(name, null, name, true, 200, 200).gameObject;
			go.tag = "EventPoint";
			go.AddComponent<BoxCollider>().size = new Vector3(200f, 200f, 1f);
			EventPointData point = go.AddComponent<EventPointData>();
			point.eventName = name;
			point.baseDescribe = new[] { describe };
			point.eventChoices = choices;
			point.meetFuc = string.Empty;
			point.meetPlayerSpeak = string.Empty;
			point.firstRandomLittleEventID = new List<int>();
			point.middleRandomLittleEventID = new List<int>();
			point.lastRandomLittleEventID = new List<int>();
			point.littleEventList = new int[0];
			point.forceStop = false;
			return go;
		}

		static void RoadEvent(string name, Func<GameObject> build)
		{
			// Registered under WorldEventPrefab/NAME. Each build fills the new object's missing
			// sounds, because an object built here lies outside the scene roots that BuildGame's
			// BlankArt reaches.
			Resource("WorldEventPrefab/" + name, () => { GameObject go = build(); BlankArt(go); return go; });
		}

		// An event point that the road places in every world.
		static void RoadPoint(GameController gc, string name, string describe, params EventChoice[] choices)
		{
			RoadEvent(name, () => EventPoint(name, describe, choices));
			// Appends at height -150 to gc.eventPrefabData, so it works only after RoadContent has
			// created that list.
			gc.eventPrefabData.Add(Placed(name, -150));
		}

		// A person on the road: a Spine figure with the animations the scripts play, its stats and lines.
		static GameObject Person(string name, bool enemy, params EventChoice[] choices)
		{
			// Enemies force a stop at their point; other people don't.
			GameObject go = EventPoint(name, enemy ? "一个不怀好意的人" : "一个路人", choices);
			go.GetComponent<EventPointData>().forceStop = enemy;
			NPC npc = go.AddComponent<NPC>();
			npc.NPCName = name;
			npc.isEnemy = enemy;
			npc.keepAnimName = string.Empty;
			// Each range is a two-element array: 2 to 4 for every attribute, 40 to 60 for hp and 3
			// to 6 for damage.
			npc.strRange = new[] { 2, 4 };
			npc.aglRange = new[] { 2, 4 };
			npc.inteRange = new[] { 2, 4 };
			npc.conRange = new[] { 2, 4 };
			npc.maxHpRange = new[] { 40, 60 };
			npc.useDamageRange = true;
			npc.damageRange = new[] { 3, 6 };
			npc.weaponIdRandomRange = new int[0];
			npc.inventoryItemID = new int[0];
			npc.weaponEquipID = -1;
			npc.headEquipID = npc.bodyEquipID = npc.sideEquipID = -1;
			npc.attackSpeed = 1f;
			npc.attackAcc = 70;
			npc.NPCSpeed = 50f;
			npc.moveRange = 100;
			npc.NPCExp = 10;
			npc.attackEventName = "Attack";
			npc.NPCTalkText = new[] { enemy ? "把东西交出来！" : "你好，旅行者" };
			npc.NPCSelfSpeak = new[] { "..." };
			npc.NPCSelfSpeakTime = 10f;
			npc.NPCWinTalk = "哈哈";
			npc.NPCLoseTalk = "饶命";
			npc.NPCSpeTalks = new List<SpeTalkData>();
			npc.skeletonAnimation = PersonSkeleton(go);
			return go;
		}

		static PickupPrefabData Pickup(GameObject prefab)
		{
			// Every pickup has rate 1 in all worlds.
			PickupPrefabData p = new PickupPrefabData();
			p.pickupPrefab = prefab;
			p.rateValue = 1;
			p.worldLimit = AllWorlds();
			return p;
		}

		static GameObject PickupPrefab(string name, int itemID, string text = null)
		{
			// A 60 by 60 sprite tagged PickUp, with a matching collider, that gives itemID. text
			// is optional and stays null when left out.
			return Prefab(() =>
			{
				GameObject go = Sprite(name, null, name, true, 60, 60).gameObject;
				go.tag = "PickUp";
				go.AddComponent<BoxCollider>().size = new Vector3(60f, 60f, 1f);
				PickUp pick = go.AddComponent<PickUp>();
				pick.itemID = itemID;
				pick.textInfo = text;
				pick.randomItemIDList = new int[0];
				pick.endSpriteName = string.Empty;
				pick.pickUpSpeak = new string[0];
				return go;
			});
		}

		static void RoadContent(GameController gc)
		{
			// Shared road resources: the event icon with its tween, play-tween and three dots, the
			// enemy mark and the sand step. DotAnim starts disabled.
			Resource("EventIcon", () =>
			{
				GameObject icon = Sprite("EventIcon", null, "放大镜").gameObject;
				icon.tag = "EventIcon";
				Tweens(icon, typeof(TweenPosition));
				icon.AddComponent<UIPlayTween>();
				DotAnim dots = icon.AddComponent<DotAnim>();
				dots.enabled = false;
				dots.dots = new GameObject[3];
				for (int i = 0; i < 3; i++)
					dots.dots[i] = Sprite("Dot" + i, icon, "Dot", false).gameObject;
				return icon;
			});
			Resource("EnemyExclam", () => Sprite("EnemyExclam", null, "!").gameObject);
			Resource("StepSand", () => Sprite("StepSand", null, "StepSand").gameObject);

			// Each choice gives its handler method, attribute, base chance and leftTimes, in the
			// order Choice takes them.
			RoadEvent("垃圾堆", () => EventPoint("垃圾堆", "一堆被人丢弃的垃圾", Choice("翻找", "SearchGarbage", Attributes.inte, 50, 1)));
			RoadEvent("水井", () => EventPoint("水井", "一口还能用的水井", Choice("痛饮", "DrinkWell", Attributes.str, 60, 2), Choice("灌水", "LoadWaterWell", Attributes.None, 100, 1)));
			RoadEvent("废弃的出租车", () => EventPoint("废弃的出租车", "一辆被遗弃的出租车", Choice("搜索", "SearchTaxi", Attributes.inte, 50, 1), Choice("拆取", "TearTaxi", Attributes.str, 50, 1)));
			RoadEvent("尸体", () => EventPoint("尸体", "路边倒着一具尸体", Choice("搜索", "SearchDeadBody", Attributes.inte, 60, 1),
				Choice("掩埋", "BuryDeadBody", Attributes.None, 100, 1), Choice("取肉", "GetHumanMeat", Attributes.None, 100, 1)));
			RoadEvent("沙漠村庄", () =>
			{
				GameObject village = EventPoint("沙漠村庄", "几间土房子围成的村庄", Choice("搜索", "SearchGarbage", Attributes.inte, 50, 1),
					Choice("借宿", "VillageRest", Attributes.inte, 40, 1), Choice("盗窃", "VillageSteal", Attributes.agl, 40, 1));
				// The village has five house sprites under it for its VillageBuilder.
				VillageBuilder builder = village.AddComponent<VillageBuilder>();
				builder.houseMaxNum = 5;
				builder.houseObjects = new List<GameObject>();
				for (int i = 0; i < 5; i++)
					builder.houseObjects.Add(Sprite("House" + i, village, "house0", false, 150, 120).gameObject);
				return village;
			});
			RoadEvent("收音机", () =>
			{
				GameObject radio = EventPoint("收音机", "一台还在响的收音机");
				radio.AddComponent<AudioSource>();
				radio.AddComponent<RadioController>();
				return radio;
			});
			RoadEvent("路人", () => Person("路人", false, Choice("交谈", "TalkNPC", Attributes.None, 100, 0), Choice("乞讨", "BegNPC", Attributes.inte, 50, 1), Choice("抢劫", "RobNPC", Attributes.None, 100, 1)));
			RoadEvent("难民", () => Person("难民", false, Choice("交谈", "TalkNPC", Attributes.None, 100, 0), Choice("乞讨", "BegNPC", Attributes.inte, 50, 1), Choice("抢劫", "RobNPC", Attributes.None, 100, 1)));
			RoadEvent("强盗", () => Person("强盗", true, Choice("战斗", "StartFightButtonClicked", Attributes.None, 100, 0)));
			TalkEvents();
			AirRaidEvent();
			// Index 6 is the dead refugee a house room may hold; 7 the house, placed only as a world's house.
			gc.eventPrefabData = new List<EventPrefabData>
			{
				Placed("垃圾堆", -150), Placed("水井", -120), Placed("废弃的出租车", -150), Placed("尸体", -170),
				Placed("沙漠村庄", -120), Placed("收音机", -160), Placed("尸体", -170), Placed("民房", -100),
				Placed("木箱", -170), Placed("大木箱", -170), Placed("空袭", -150)
			};
			// new bool[4] is all false, so no world's limit allows this entry.
			gc.eventPrefabData[7].worldLimit = new bool[4];
			gc.NPCPrefabData = new List<EventPrefabData>();
			// Names repeat, so ten entries cover eight people, each at -160. The enemy list below
			// is three copies of one robber.
			foreach (string name in new[] { "难民", "路人", "路人", "难民儿童", "乞丐", "壮壮", "路人", "老师", "KING", "陌生人" })
				gc.NPCPrefabData.Add(Placed(name, -160));
			gc.enemyPrefabData = new List<EventPrefabData> { Placed("强盗", -160, true), Placed("强盗", -160, true), Placed("强盗", -160, true) };
			// These receive gc after the event, NPC and enemy lists exist.
			ShopEvents(gc);
			ObstacleEvents(gc);
			PeopleEvents(gc);
			NatureEvents(gc);
			RuinEvents(gc);

			BigEvents(gc);
			// The first green land ends the opening: meeting it allows saving.
			gc.storyEventPrefabs = new List<GameObject> { Prefab(() =>
			{
				GameObject green = EventPoint("绿洲", "一片难得的绿洲", Choice("痛饮", "DrinkGreenLand", Attributes.None, 100, 2));
				green.GetComponent<EventPointData>().meetFuc = "FirstGreenLandFinished";
				// Called here because this prefab is built outside RoadEvent.
				BlankArt(green);
				return green;
			}) };
			// storyEventPrefabID 0 points at the green land, the only story prefab. Its start and
			// end distances are both 30, and worldLimit is a single number here, 0.
			StoryEventPrefabData greenLand = new StoryEventPrefabData();
			greenLand.storyEventPrefabID = 0;
			greenLand.yPos = -150;
			greenLand.worldLimit = 0;
			greenLand.startDistance = greenLand.endDistance = 30f;
			gc.storyEventPrefabData = new List<StoryEventPrefabData> { greenLand };

			PickupContent(gc);
			gc.spePolicePrefab = PolicePrefab();
			// An enemy Person with no choices, passed through BlankPerson.
			gc.speISPrefab = Prefab(() => BlankPerson(Person("武装分子", true)));
		}

		// The skull a new run shows on the road ahead of the hero, far enough that the hero reaches it after the intro's
		// walk: the first event, whose search gives the first weapon and the empty bottle.
		static GameObject FirstSkull(GameObject nearLayer)
		{
			GameObject skull = EventPoint("骷髅", "路边躺着一具骷髅", Choice("翻找", "SearchFirstSkull", Attributes.None, 100, 1),
				Choice("观察", "LookSkull", Attributes.inte, 50, 1), Choice("掩埋", "BuryFirstSkull", Attributes.None, 100, 1));
			// Renamed so it can be found as FirstSkull. SetParent with false keeps the local
			// values, and the position is set after parenting: 900 on the near layer at x 0, which
			// is 1500 ahead of the hero at -600.
			skull.name = "FirstSkull";
			skull.transform.SetParent(nearLayer.transform, false);
			skull.transform.localPosition = new Vector3(900f, -150f, 0f);
			// Left inactive, so show and Listed skip it until something activates it.
			skull.SetActive(false);
			return skull;
		}
	}
}
