// The "Game" scene's way from world to world and to the end: the big events of each world (three events, then the
// world's boss, whose death calls for the world change), the road sign that takes the hero to the next world, the
// end event at the refugee camp, the end-game panel and the rate prompt.
using System.Collections.Generic;
using UnityEngine;
using static Host.Build;

namespace Host
{
	internal static partial class Scenes
	{
		static readonly string[] bossNames = { "沙匪头目", "叛军军官", "雪原猎人", "海盗船长" };

		// The sixteen big events, four a world, at the index the road reaches them (bigEventHappened): three talks,
		// then the boss of the world at its last milestone.
		static void BigEvents(GameController gc)
		{
			gc.bigEventPrefabs = new List<BigEventPrefabData>();
			for (int i = 0; i < 16; i++)
			{
				int index = i;
				BigEventPrefabData big = new BigEventPrefabData();
				big.isEnemy = i % 4 == 3;
				big.bigEventName = big.isEnemy ? bossNames[i / 4] : "幸存者" + i;
				big.yPos = -160;
				gc.bigEventPrefabs.Add(big);
				Resource("BigEventPrefabs/" + big.bigEventName, () =>
				{
					GameObject go = big.isEnemy ? Boss(big.bigEventName) : Talker(big.bigEventName, index);
					BlankArt(go);
					return go;
				});
			}
			gc.worldChangePrefab = Prefab(RoadSign);
		}

		// A big event's talk: a first line when met, then, on "交谈", the line that finishes the big event and lets
		// the hero go on. The story asks for a rating in the second one.
		static GameObject Talker(string name, int index)
		{
			GameObject talker = Person(name, false, Choice("交谈", "TalkNPC"));
			talker.GetComponent<EventPointData>().forceStop = true;
			NPC npc = talker.GetComponent<NPC>();
			npc.speTalk = true;
			SpeTalkData first = new SpeTalkData();
			first.speTalkText = "前面的路不好走";
			SpeTalkData last = new SpeTalkData();
			last.speTalkText = "再往前就是这个地区的尽头了，祝你好运";
			last.addSpeEventNum = true;
			if (index == 1)
				last.callFuc = "CallRate";
			npc.NPCSpeTalks = new List<SpeTalkData> { first, last };
			return talker;
		}

		// A world's boss: an enemy whose death finishes the big event and calls for the world change.
		static GameObject Boss(string name)
		{
			GameObject boss = Person(name, true, Choice("战斗", "StartFightButtonClicked"));
			NPC npc = boss.GetComponent<NPC>();
			npc.dieChangeBigevent = true;
			npc.dieChangeWorld = true;
			npc.maxHpRange = new[] { 120, 150 };
			npc.damageRange = new[] { 6, 10 };
			npc.NPCExp = 100;
			npc.NPCTalkText = new[] { "想从这里过去？先过我这关" };
			return boss;
		}

		// The road sign "路标": meeting it hides the game UI and plays its RoadSign animation while the hero walks off.
		static GameObject RoadSign()
		{
			GameObject sign = EventPoint("路标", "通往下一个地区的路标");
			sign.GetComponent<EventPointData>().meetPlayerSpeak = "前面就是下一个地区了";
			SkeletonAnimation animation = Obj<SkeletonAnimation>("RoadSign", sign);
			animation.AddAnimation("animation", 2f);
			animation.loop = false;
			BlankArt(sign);
			return sign;
		}

		// What a finished run shows once the last world change brings the hero back: the refugee camp on the road
		// ahead, in the near layer, whose choice ends the game.
		static GameObject GameEndObjects(GameObject nearLayer)
		{
			GameObject end = Obj("GameEndObjects", nearLayer, false);
			GameObject camp = EventPoint("难民安置点", "营地里，家人正在等着你", Choice("与家人团聚", "GameEndFuc"));
			camp.transform.SetParent(end.transform, false);
			// The journey ends here: the hero goes no further.
			camp.GetComponent<EventPointData>().forceStop = true;
			camp.transform.localPosition = new Vector3(300f, -150f, 0f);
			return end;
		}

		// The end-game panel, its text and the button that goes on (to EndAnim on a hard or hell run, else the menu).
		static GameObject EndGamePanel(GameObject root, GameController gc)
		{
			GameObject end = Panel("GameEndUI", root, false);
			Label("Text", end, "你终于和家人团聚了");
			Label("Label", GameButton("Continue", end, gc.TotalGameEnd).gameObject, "继续");
			return end;
		}

		// The rate prompt: rate (opens the store page) or later.
		static GameObject RateMenu(GameObject root, RateManager rate)
		{
			GameObject menu = Panel("RateMenu", root, false);
			Label("Text", menu, "喜欢这个游戏吗？给我们评个分吧");
			Label("Label", GameButton("Rate", menu, rate.SureJumpRate).gameObject, "去评分");
			Label("Label", GameButton("Later", menu, rate.ShowRateMenu).gameObject, "以后再说");
			return menu;
		}
	}
}
