// The road's people with their own choices: the robber who bars the way (beg or pay), the rebel child soldier (a
// toy persuades him), the coast's police (search, convince, fight), the refugee who keeps asking and the reporter.
using UnityEngine;
using static Host.Build;

namespace Host
{
	internal static partial class Scenes
	{
		static void PeopleEvents(GameController gc)
		{
			RoadEvent("拦路强盗", () =>
			{
				GameObject robber = Blocker("拦路强盗", "把值钱的东西交出来，饶你不死！", Choice("求饶", "BegRobber", Attributes.inte, 50, 1),
					Choice("交出财物", "GiveRobber", Attributes.None, 100, 1), Choice("反抗", "FightNPC", Attributes.None, 100, 1));
				// A robber does not cry out at a robbery (RobNPC's name check).
				robber.GetComponent<NPC>().NPCName = "强盗";
				return robber;
			});
			RoadEvent("叛军儿童兵", () => Blocker("叛军儿童兵", "站住！不许过去！", Choice("劝诱", "PersuadeChildsoldier", Attributes.inte, 50, 1),
				Choice("战斗", "FightNPC", Attributes.None, 100, 1)));
			// GiveBadNPC turns the third choice into the refusal (RefuseBadNPC) on its last use.
			RoadEvent("贪婪的难民", () => Person("贪婪的难民", false, Choice("交谈", "TalkNPC"), Choice("抢劫", "RobNPC", Attributes.None, 100, 1),
				Choice("施舍", "GiveBadNPC", Attributes.None, 100, 3)));
			RoadEvent("记者", () => Person("记者", false, Choice("交谈", "TalkNPC"), Choice("接受采访", "ReporterInterview", Attributes.None, 100, 1)));
			gc.NPCPrefabData.Add(Placed("贪婪的难民", -160));
			gc.NPCPrefabData.Add(Placed("记者", -160));
			gc.enemyPrefabData.Add(Placed("拦路强盗", -160, true));
			// The child soldier is a rebel of the war zone.
			EventPrefabData child = Placed("叛军儿童兵", -160, true);
			child.worldLimit = new[] { false, true, false, false };
			gc.enemyPrefabData.Add(child);
		}

		// A person who bars the road (forceStop keeps the hero stopped) until one of its choices lets the hero pass.
		static GameObject Blocker(string name, string talk, params EventChoice[] choices)
		{
			GameObject go = Person(name, false, choices);
			go.GetComponent<EventPointData>().forceStop = true;
			go.GetComponent<EventPointData>().baseDescribe = new[] { "有人拦住了去路" };
			go.GetComponent<NPC>().NPCTalkText = new[] { talk };
			return go;
		}

		// The police that the coast places as the hero's infamy grows (CreateSpePolice).
		static GameObject PolicePrefab()
		{
			return Prefab(() => BlankPerson(Blocker("警察", "例行检查，所有难民都必须接受搜查！", Choice("接受搜查", "PoliceSearch", Attributes.None, 100, 1),
				Choice("说服", "PoliceConvince", Attributes.inte, 50, 1), Choice("袭警", "FightPolice", Attributes.None, 100, 1))));
		}
	}
}
