// Ruins on the road in the "Game" scene: places to search, tear down, dig or rest in (a clothing factory, a diner, a
// graveyard, a relic, an oil depot, a factory, an abandoned house, an iron door, a bus stop), one event each; and a
// map board that shows how far the road has come and how far it goes.
namespace Host
{
	internal static partial class Scenes
	{
		static void RuinEvents(GameController gc)
		{
			RoadPoint(gc, "服装厂", "一间废弃的服装厂，架子上还挂着衣服", Choice("剪裁", "CutClothes", Attributes.str, 50, 1));
			RoadPoint(gc, "快餐店", "一家关了门的快餐店", Choice("收集食物", "SearchFood", Attributes.inte, 50, 1));
			RoadPoint(gc, "墓地", "一片荒凉的墓地", Choice("挖掘", "DigGraveyard", Attributes.str, 40, 1));
			RoadPoint(gc, "遗迹", "一处游客曾经常来的遗迹", Choice("参观", "VisitRelic", Attributes.None, 100, 1), Choice("探索", "SearchRelic", Attributes.inte, 50, 1));
			RoadPoint(gc, "油库", "一座废弃的油库，满是油味", Choice("搜索", "SearchTank", Attributes.inte, 50, 1), Choice("拆取", "TearTank", Attributes.str, 50, 1));
			RoadPoint(gc, "废弃的工厂", "一座停工很久的工厂", Choice("探索", "SearchFactory", Attributes.inte, 50, 1), Choice("拆取", "TearFactory", Attributes.str, 40, 1));
			RoadPoint(gc, "废弃的房屋", "一栋没了屋顶的房子", Choice("探索", "SearchAbandonHouse", Attributes.inte, 50, 1), Choice("拆取", "TearAbandonHouse", Attributes.str, 40, 1));
			RoadPoint(gc, "废墟里的铁门", "废墟里孤零零立着一扇铁门", Choice("拆取", "TearDoor", Attributes.str, 40, 1));
			RoadPoint(gc, "公交车站", "一个还有顶棚的公交车站", Choice("休息", "RestBusstation", Attributes.None, 100, 1));
			RoadPoint(gc, "地图牌", "路边立着一块旧地图牌", Choice("查看", "ShowTotalDistance", Attributes.None, 100, 1));
		}
	}
}
