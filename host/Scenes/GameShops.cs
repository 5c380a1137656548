// Places with people on the "Game" scene's road, where the hero begs, steals, works or asks for a bed: the bar, drug
// store, gas station, new house, restaurant, stall and hotel; and the vending machine, relief station and supply crate.
namespace Host
{
	internal static partial class Scenes
	{
		static void ShopEvents(GameController gc)
		{
			RoadPoint(gc, "酒吧", "一间还有人喝酒的酒吧", Beg("BegBar"), Steal("StealBar"));
			RoadPoint(gc, "药店", "一家还开着门的药店", Beg("BegDrug"), Steal("StealDrug"));
			RoadPoint(gc, "加油站", "一座有人看守的加油站", Beg("BegGasStation"), Steal("StealGasStation"));
			RoadPoint(gc, "新房子", "一栋有人住的新房子", Beg("BegNewHouse"), Steal("StealNewHouse"), Lodge("RestNewHouse"));
			RoadPoint(gc, "餐馆", "一家飘着饭香的餐馆", Beg("BegRestaurant"), Steal("StealRestaurant"));
			RoadPoint(gc, "小摊", "路边的一个小摊", Beg("BegStall"), Steal("StealStall"), Work("WorkStall"));
			RoadPoint(gc, "旅馆", "一家还在营业的旅馆", Lodge("RestHotel"), Steal("StealHotel"), Work("WorkHotel"));
			// Buying takes a coin (item 403); without one the use is given back, so the choice needs a count.
			RoadPoint(gc, "自动贩卖机", "一台还通着电的自动贩卖机", Choice("购买", "BuyVending", Attributes.None, 100, 3), Choice("敲打", "HitVending", Attributes.str, 40, 2));
			RoadPoint(gc, "救济站", "一个发放救济的站点", Choice("领取救济", "GetReliefStation", Attributes.None, 100, 1));
			RoadPoint(gc, "补给箱", "一个被打开的补给箱", Choice("拿水", "GetSupply0", Attributes.None, 100, 1), Choice("拿食物", "GetSupply1", Attributes.None, 100, 1),
				Choice("拿武器", "GetSupply2", Attributes.None, 100, 1), Choice("拿药品", "GetSupply3", Attributes.None, 100, 1));
		}

		static EventChoice Beg(string call)
		{
			return Choice("乞讨", call, Attributes.inte, 40, 2);
		}

		static EventChoice Steal(string call)
		{
			return Choice("偷窃", call, Attributes.agl, 40, 2);
		}

		static EventChoice Work(string call)
		{
			return Choice("打杂", call, Attributes.str, 50, 2);
		}

		static EventChoice Lodge(string call)
		{
			return Choice("借宿", call, Attributes.inte, 40, 1);
		}
	}
}
