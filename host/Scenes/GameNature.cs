// Nature on the road: the dirty pond, the spring, the riverside for fishing, the apple tree that can be cut down, an
// animal's carcass, and the farmland with its barn.
using UnityEngine;

namespace Host
{
	internal static partial class Scenes
	{
		static void NatureEvents(GameController gc)
		{
			RoadPoint(gc, "脏水塘", "一滩浑浊的脏水", Choice("痛饮", "DrinkDirtyWater", Attributes.None, 100, 2),
				Choice("灌水", "LoadDirtyWater", Attributes.None, 100, 1), Choice("打捞", "SearchDirtyWater", Attributes.inte, 50, 1));
			RoadPoint(gc, "清泉", "一眼清澈的泉水", Choice("灌水", "LoadWater", Attributes.None, 100, 2));
			RoadPoint(gc, "河边", "河里有鱼在游", Choice("捕鱼", "CatchFish", Attributes.agl, 50, 2));
			RoadPoint(gc, "动物尸体", "一头死去不久的动物", Choice("饱餐", "EatAnimalMeat", Attributes.None, 100, 1),
				Choice("取肉", "GetAnimalMeat", Attributes.str, 60, 1));
			RoadPoint(gc, "农田", "一片无人看管的农田，田里立着稻草人", Choice("收割", "HarvestFarmland", Attributes.str, 60, 2),
				Choice("和稻草人说话", "TalkStraw", Attributes.None, 100, 3));
			RoadPoint(gc, "谷仓", "农田边的谷仓，堆着米和柴", Choice("偷米", "StealRice", Attributes.agl, 50, 1),
				Choice("偷柴", "StealWood", Attributes.agl, 50, 1), Choice("休息", "RestBarn", Attributes.None, 100, 1));
			// The tree's sprite shows how far it is cut; the changer draws the cut choice's uses when placed.
			RoadEvent("苹果树", () =>
			{
				GameObject tree = EventPoint("苹果树", "一棵结着青苹果的树", Choice("啃苹果", "EatAppleTree", Attributes.None, 100, 1),
					Choice("摘苹果", "PickApple", Attributes.agl, 60, 2), Choice("砍伐", "CutTree", Attributes.str, 50, 3));
				EventSpriteChanger changer = tree.AddComponent<EventSpriteChanger>();
				changer.selectionNum = 2;
				changer.maxLeftTime = 3;
				changer.spriteNamePre = "苹果树";
				return tree;
			});
			gc.eventPrefabData.Add(Placed("苹果树", -150));
		}
	}
}
