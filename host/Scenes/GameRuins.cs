// Ruins on the road in the "Game" scene: places to search, tear down, dig or rest in (a clothing factory, a diner, a
// graveyard, a relic, an oil depot, a factory, an abandoned house, an iron door, a bus stop), one event each.
using System;

namespace Host
{
	internal static partial class Scenes
	{
		static void RuinEvents(GameController gc)
		{
			// Each ruin's name, description and one-shot choices: text, handler, attribute, base chance.
			(string name, string describe, (string text, string call, Attributes attribute, int chance)[] choices)[] ruins =
			{
				("服装厂", "一间废弃的服装厂，架子上还挂着衣服", new[] { ("剪裁", "CutClothes", Attributes.str, 50) }),
				("快餐店", "一家关了门的快餐店", new[] { ("收集食物", "SearchFood", Attributes.inte, 50) }),
				("墓地", "一片荒凉的墓地", new[] { ("挖掘", "DigGraveyard", Attributes.str, 40) }),
				("遗迹", "一处游客曾经常来的遗迹", new[] { ("参观", "VisitRelic", Attributes.None, 100), ("探索", "SearchRelic", Attributes.inte, 50) }),
				("油库", "一座废弃的油库，满是油味", new[] { ("搜索", "SearchTank", Attributes.inte, 50), ("拆取", "TearTank", Attributes.str, 50) }),
				("废弃的工厂", "一座停工很久的工厂", new[] { ("探索", "SearchFactory", Attributes.inte, 50), ("拆取", "TearFactory", Attributes.str, 40) }),
				("废弃的房屋", "一栋没了屋顶的房子", new[] { ("探索", "SearchAbandonHouse", Attributes.inte, 50), ("拆取", "TearAbandonHouse", Attributes.str, 40) }),
				("废墟里的铁门", "废墟里孤零零立着一扇铁门", new[] { ("拆取", "TearDoor", Attributes.str, 40) }),
				("公交车站", "一个还有顶棚的公交车站", new[] { ("休息", "RestBusstation", Attributes.None, 100) })
			};
			foreach ((string name, string describe, (string text, string call, Attributes attribute, int chance)[] choices) in ruins)
			{
				RoadEvent(name, () => EventPoint(name, describe, Array.ConvertAll(choices, c => Choice(c.text, c.call, c.attribute, c.chance, 1))));
				gc.eventPrefabData.Add(Placed(name, -150));
			}
		}
	}
}
