// The item jobs of a run (pick-ups, the bag, crafting, trade, gamble, the status menu) through the start's scene
// builders and commands, then the rules they rest on.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Tests.Session;

namespace Tests
{
	/// <summary>
	/// Each fact starts a fresh run with NewRun, drives it through command strings passed to Run,
	/// and then reads the Player through Hero and the GameController through Gc; item ids are the
	/// game's own table ids.
	/// </summary>
	public class ItemTests
	{
		/// <summary>
		/// Finds the UILabel at a scene path through Session.Get and returns its current text, so
		/// asserts can compare what the screen shows.
		/// </summary>
		static string Text(string path)
		{
			return Session.Get<UILabel>(path).text;
		}

		// A pick-up the road places, dropped beside the player (dx UI units to the right), a frame before it is tapped.
		static PickUp Drop(Session s, string name, float dx = 0f)
		{
			GameController gc = Gc;
			// Paper and CookBook come from their own prefab fields on the controller, and any
			// other name is matched by prefab name in pickupPrefabs.
			GameObject prefab = name == "Paper" ? gc.paperPrefab : name == "CookBook" ? gc.mooncakePrefab : gc.pickupPrefabs.Find(p => p.pickupPrefab.name == name).pickupPrefab;
			GameObject go = NGUITools.AddChild(gc.pickUps, prefab);
			// The offset is added to the hero's local position, so dx moves the pick-up along its
			// parent's x axis in UI units.
			go.transform.localPosition = Hero.transform.localPosition + new Vector3(dx, 0f, 0f);
			// The short wait lets the new object live through a frame, so it is in place before
			// the caller taps it.
			s.Run("wait 0.03");
			return go.GetComponent<PickUp>();
		}

		// A road event placed where the player stands, met as on the road.
		static GameObject Meet(Session s, string name)
		{
			GameObject go = Session.Meet(name);
			// Polls for up to 2 seconds until the controller reports this object as the current
			// event; the assert fails the test if it never does.
			Assert.True(s.WaitFor(() => Gc.nowEventObject == go, 2f));
			return go;
		}

		[Fact]
		public void PickUpsGiveTheirItemPaperPostcardOrRecipeOnlyWithinReach()
		{
			Session s = NewRun();
			Player p = Hero;
			// At 800 units to the right the bottle is out of reach: the hold only brings the
			// too-far line, and item 200 stays at 0.
			PickUp bottle = Drop(s, "Bottle", 800f);
			s.Run("hold PickUps/Bottle(Clone) 0.1");
			Assert.Equal(LTLocalization.GetText("太远了"), Text("PlayerTalkUI/NPCTalkText"));
			Assert.Equal(0, p.getItemNum(200));
			// Setting the world position puts the bottle exactly on the hero, so the second hold
			// is within any reach and the object is removed.
			bottle.transform.position = p.transform.position;
			s.Run("hold PickUps/Bottle(Clone) 0.1");
			Assert.Equal(1, p.getItemNum(200));
			Assert.Null(Session.Find("PickUps/Bottle(Clone)"));

			Drop(s, "Paper");
			s.Run("hold PickUps/Paper(Clone) 0.1");
			Assert.Equal("纸条上写着：水井边有人", Text("Paper/PaperText"));
			// The note pauses the game with timeScale 0 while it is shown, and clicking the panel
			// brings the scale back to 1.
			Assert.Equal(0f, Time.timeScale);
			s.Run("click PaperUI", "wait 0.5");
			Assert.Equal(1f, Time.timeScale);

			PickUp card = Drop(s, "PostCard");
			// With the random list emptied and itemID fixed, the card is not drawn at random; the
			// asserts expect slot 2, one point of inte and that card's text.
			card.randomItemIDList = new int[0];
			card.itemID = -12;
			int inte = p.inte;
			s.Run("hold PickUps/PostCard(Clone) 0.1");
			Assert.True(p.postCard[2]);
			Assert.Equal(inte + 1, p.inte);
			Assert.Equal(LTLocalization.GetText("嘿 麦克 我发财了！我发财了！"), Text("PostCardUI/CardContent"));
			s.Run("click PostCardUI/Close");

			List<string> news = new List<string>();
			// The same cookbook is picked up twice: the first message tells of a newly learned
			// recipe and the second of a duplicate, and news keeps both for the checks.
			for (int i = 0; i < 2; i++)
			{
				Drop(s, "CookBook");
				s.Run("hold PickUps/CookBook(Clone) 0.1");
				news.Add(Text("JobunlockText"));
			}
			Assert.StartsWith(LTLocalization.GetText("在捡到的烹饪书上，你学会了新配方："), news[0]);
			Assert.StartsWith(LTLocalization.GetText("你捡到了重复的烹饪书："), news[1]);
			// The opened bag lists recipe 278 under Recipes1, which the cookbook taught; the
			// second click closes the bag again.
			s.Run("click ItemButton");
			Assert.NotNull(Session.Find("Recipes1/278"));
			s.Run("click ItemButton");

			GameObject grass = NGUITools.AddChild(Gc.pickUps, Gc.pickupPrefabs.Find(d => d.pickupPrefab.name == "RollGrass").pickupPrefab);
			grass.transform.position = p.transform.position;
			// A click on RollGrass may give nothing, so the loop clicks until item 404 appears or
			// 100 tries pass, and the assert then needs exactly one.
			for (int i = 0; i < 100 && p.getItemNum(404) == 0; i++)
				s.Run("click PickUps/RollGrass(Clone)");
			Assert.Equal(1, p.getItemNum(404));
		}

		[Fact]
		public void TheBagUsesEquipsDiscardsDismantlesPlacesAndSorts()
		{
			Session s = NewRun();
			Player p = Hero;
			// Weapon 1 is given twice, so one copy can be equipped and one discarded later, while
			// 200 and 427 are used up.
			foreach (int id in new[] { 200, 1, 1, 427 })
				p.GetItem(id, false);
			p.water = 30f;
			s.Run("click ItemButton");
			// Opening the bag slows time to 0.1 instead of stopping it, and closing it at the end
			// restores 1.
			Assert.Equal(0.1f, Time.timeScale);
			s.Run("click Items/200", "hold LButton 0.6");
			// From water 30, using item 200 leaves about 70; the range allows float drift. It also
			// uses up the 200 and adds one item 400.
			Assert.InRange(p.water, 69.5f, 70f);
			Assert.Equal(0, p.getItemNum(200));
			Assert.Equal(1, p.getItemNum(400));

			s.Run("click Items/1");
			Assert.Equal(LTLocalization.GetText("装备动词"), Text("LButton/Label"));
			float bare = p.minAttack;
			s.Run("hold LButton 0.6");
			Assert.Equal(1, p.weaponEquipID);
			// Equipping takes one weapon 1 from the bag and adds that weapon's mainMinNum to
			// minAttack; unequipping puts it back, giving the count of 2.
			Assert.Equal(bare + Gc.weaponDate[1].mainMinNum, p.minAttack);
			s.Run("click Equip/1");
			Assert.Equal(LTLocalization.GetText("卸下"), Text("RButton/Label"));
			s.Run("hold RButton 0.6");
			Assert.Equal(-1, p.weaponEquipID);
			Assert.Equal(2, p.getItemNum(1));

			float weight = p.nowWeight;
			s.Run("click Items/1", "hold RButton 0.6");
			Assert.Equal(1, p.getItemNum(1));
			// Discarding one weapon 1 lowers nowWeight by exactly 2, so each of these weapons
			// weighs 2 in this data.
			Assert.Equal(weight - 2f, p.nowWeight);
			p.GetItem(602, false);
			// With item 602 held, two clicks on the entry turn the right button into dismantle,
			// and the hold removes the last weapon 1.
			s.Run("click Items/1", "click Items/1");
			Assert.Equal(LTLocalization.GetText("拆解"), Text("RButton/Label"));
			s.Run("hold RButton 0.6");
			Assert.Equal(0, p.getItemNum(1));

			s.Run("click Items/427", "hold LButton 0.6");
			// Using item 427 sets the controller's rebelSlowTime to 3 and places a RoadBlock under
			// the first of the next background pieces.
			Assert.Equal(3, Gc.rebelSlowTime);
			Assert.NotNull(Gc.backGroundNext[0].transform.FindChild("RoadBlock(Clone)"));
			s.Run("click SortButton");
			Assert.Equal(UIGrid.Sorting.Alphabetic, Session.Get<UIGrid>("ItemList/Items").sorting);
			s.Run("click ItemButton");
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void CraftingTakesTheIngredientsAndGivesTheItemOrTheToolLevel()
		{
			Session s = NewRun(1);
			Player p = Hero;
			// Two of item 402 are dropped, so recipe 602 lacks its ingredients and its craft
			// button starts disabled.
			p.DiscardItem(402, 2);
			s.Run("click ItemButton", "click Recipes3/602", "wait 0.1");
			Assert.False(Session.Get<UIButton>("CraftUI/CraftButton").isEnabled);
			p.GetItem(402, 2, false);
			// The two are given back; the wait lets the panel see them, and the 3.5-second wait
			// covers the craft before the tool level is read.
			s.Run("wait 0.1", "click CraftUI/CraftButton", "wait 3.5");
			Assert.Equal(1, p.toolsLevel[2]);
			Assert.Equal(1, p.getItemNum(402));
			// Recipe 602 gives toolsLevel[2] = 1 rather than an item, leaves one 402 and drops out
			// of the recipe list.
			Assert.Null(Session.Find("Recipes3/602"));

			p.GetItem(401, false);
			s.Run("click Recipes0/1", "wait 0.1", "click CraftUI/CraftButton", "wait 2.5");
			Assert.Equal(1, p.getItemNum(1));
			Assert.Equal(0, p.getItemNum(401) + p.getItemNum(402));
			// Recipe 1 takes the new 401 and the last 402 to make weapon 1, and the kept craft
			// counter reads 2 after the two crafts.
			Assert.Equal(2, PlayerPrefs.GetInt("ach_CraftTime"));
		}

		[Fact]
		public void TradingSwapsTheCountsAndTakesTheOfferAway()
		{
			Session s = NewRun();
			Player p = Hero;
			TradeRandom offers = Meet(s, "商人").GetComponent<TradeRandom>();
			int count = offers.tradeRecipes.Count;
			TradeRecipe offer = offers.tradeRecipes[0];
			// All of the first offer's wanted item is dropped, so the offer can be shown but not
			// taken.
			p.DiscardItem(offer.playerItemID, p.getItemNum(offer.playerItemID));
			s.Run("click SpeMenu/Button0");
			Assert.Equal(offer.NPCItemNum.ToString(), Text("NPCTradeUI/npcItemNum"));
			Assert.NotNull(Session.Find("NPCTradeUI/" + offer.playerItemID));
			s.Run("click NPCTradeUI/-");
			// Minus on the first offer wraps around to the last index, count - 1, and plus then
			// returns to offer 0.
			Assert.Equal(count - 1, offers.nowShowRecipeID);
			s.Run("click NPCTradeUI/+");
			// Run reports a disabled button with can't be clicked instead of pressing it.
			Assert.Contains("can't be clicked", s.Run("click TradeButton"));

			int had = p.getItemNum(offer.NPCItemID);
			p.GetItem(offer.playerItemID, offer.playerItemNum, false);
			s.Run("wait 0.1", "click TradeButton");
			Assert.Equal(0, p.getItemNum(offer.playerItemID));
			Assert.Equal(had + offer.NPCItemNum, p.getItemNum(offer.NPCItemID));
			// Given exactly playerItemNum, the trade spends all of it, adds NPCItemNum to what the
			// player had and removes the offer from the list.
			Assert.Equal(count - 1, offers.tradeRecipes.Count);
			s.Run("click NPCTradeUI/Cancel");
			Assert.Null(Session.Find("NPCTradeUI"));
		}

		[Fact]
		public void GamblingAddsOrTakesOneOfTheStakeUntilNoGamblesAreLeft()
		{
			Session s = NewRun(1);
			Player p = Hero;
			p.GetItem(402, 3, false);
			Meet(s, "商人");
			s.Run("click SpeMenu/Button1");
			Assert.NotNull(Session.Find("NPCGambleUI/402"));
			// left is the count the panel must show after each press: 2, then 1, then 0.
			for (int left = 2; left >= 0; left--)
			{
				int had = p.getItemNum(402);
				s.Run("click GambleButton");
				int mine = int.Parse(Session.Get<UISprite>("NPCGambleUI/PlayerNum").spriteName), theirs = int.Parse(Session.Get<UISprite>("NPCGambleUI/NPCNum").spriteName);
				// The two dice sprites are named by their numbers, and the stake moves by the sign
				// of their difference: mine 5 against theirs 3 gives +1, a tie gives 0, a loss -1.
				Assert.Equal(had + Math.Sign(mine - theirs), p.getItemNum(402));
				Assert.Equal("(" + left + ")", Text("NPCGambleUI/LeftTime"));
			}
			// A fourth press, with no gambles left, closes the panel.
			s.Run("click GambleButton");
			Assert.Null(Session.Find("NPCGambleUI"));
		}

		[Fact]
		public void TheStatusMenuSpendsPointsListsBuffsAndShowsPostcards()
		{
			Session s = NewRun(2);
			Player p = Hero;
			// Marking postcard 3 found lets its slot show its title while slot 2 stays shown as
			// not found.
			p.postCard[3] = true;
			s.Run("click HudButton", "click StrPlus");
			// In this run one attribute point is to spend: it raises str to 4, and the plus button
			// is removed once points reach 0.
			Assert.Equal(4, p.str);
			Assert.Equal(0, p.attriPoint);
			Assert.Null(Session.Find("StrPlus"));
			s.Run("click SkillButton", "click 1/SkillIcon", "hold LButton 0.6");
			Assert.True(p.skills[1]);
			Assert.Equal(0, p.skillPoint);
			// Skill 1 spends the only skill point and adds 20 to maxHpSpeAdd; its state sprite
			// changes to the lit one.
			Assert.Equal(20f, p.maxHpSpeAdd);
			Assert.Equal("技能已点亮", Session.Get<UISprite>("1/SkillState").spriteName);
			s.Run("click 2/SkillIcon", "wait 0.1");
			Assert.Equal(LTLocalization.GetText("无技能点"), Text("LButton/Label"));
			// With no skill point left, the next skill's button is disabled and carries the
			// no-points label.
			Assert.False(Session.Get<UIButton>("LButton").isEnabled);

			Assert.Equal(LTLocalization.GetText("体质明信片"), Text("PostCards/3/Label"));
			Assert.Equal(LTLocalization.GetText("未发现"), Text("PostCards/2/Label"));
			s.Run("click PostCards/3/3");
			Assert.Equal(LTLocalization.GetText("天将降大任于是人也"), Text("PostCardUI/CardContent"));
			s.Run("click PostCardUI/Close", "click SkillButton", "click HudMenu/Close");

			p.GetItem(205, false);
			p.UseItem(205);
			// Using item 205 adds buff 36 with a time of 60; opening the buff grid pauses the game
			// with timeScale 0 while the list is shown.
			s.Run("click BuffGrid", "wait 0.1");
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal("提神", Text("Grid/36/Name"));
			Assert.Equal("60", Text("Grid/36/time"));
			Assert.NotNull(Session.Find("BuffGrid/36"));
		}

		[Fact]
		public void OverweightHalvesTheSpeedAndFarOverweightCutsItToATenth()
		{
			Session s = NewRun();
			Player p = Hero;
			GameController gc = Gc;
			gc.PlayerStop();
			s.Run("wait 0.1");
			// The player is stopped and left a short wait, so finalScrollSpeed is read as the
			// baseline with no load.
			float free = gc.finalScrollSpeed;
			// Item 0 is added one at a time until the load passes maxWeight; after a wait the
			// speed is half the baseline and buff 30 is set.
			while (p.nowWeight <= p.maxWeight)
				p.GetItem(0, false);
			s.Run("wait 0.1");
			Assert.Equal(free * 0.5f, gc.finalScrollSpeed, 3);
			Assert.Contains(p.playerBuffs, b => b.buffID == 30);
			// Past 1.2 times maxWeight, with maxWeight 50 that means above 60, the speed drops to
			// a tenth of the baseline and buff 31 is set.
			while (p.nowWeight <= 1.2f * p.maxWeight)
				p.GetItem(0, false);
			s.Run("wait 0.1");
			Assert.Equal(free * 0.1f, gc.finalScrollSpeed, 3);
			Assert.Contains(p.playerBuffs, b => b.buffID == 31);
		}

		[Fact]
		public void FoodGainsGrowWithTheEatingRateAndOldFoodRotsUnlessItNeverRots()
		{
			NewRun();
			Player p = Hero;
			p.eatGainRate = 0.5f;
			p.food = 10f;
			p.GetItem(201, false);
			p.UseItem(201);
			// At eatGainRate 0.5, one 201 lifts food from 10 to 55, a gain of 45.
			Assert.Equal(55f, p.food, 3);
			p.GetItem(201, 2, false);
			p.GetItem(278, false);
			// Moving the day on by 6 ages what the bag holds; ManageFoodRot returns how many items
			// rotted.
			Gc.day += 6;
			// The two breads and the three bandages the job starts with.
			Assert.Equal(5, p.ManageFoodRot());
			Assert.Equal(5, p.getItemNum(263));
			Assert.Equal(0, p.getItemNum(201));
			// Each rotted item becomes one 263, while 278 stays as it was after the same six days.
			Assert.Equal(1, p.getItemNum(278));
		}

		[Fact]
		public void ToolUpgradesSetTheirToolToTheirTierAndTheHandcartAddsSpeedAndCarry()
		{
			NewRun();
			Player p = Hero;
			float speed = p.speed;
			int carry = p.maxWeightSpeAdd;
			p.GetItem(605, false);
			// Getting 605 sets tool 1 straight to tier 2, and 600 sets tool 0 to 1 while also
			// adding 0.075 speed and 10 carry.
			Assert.Equal(2, p.toolsLevel[1]);
			p.GetItem(600, false);
			Assert.Equal(1, p.toolsLevel[0]);
			Assert.Equal(speed + 0.075f, p.speed, 3);
			Assert.Equal(carry + 10, p.maxWeightSpeAdd);
		}

		[Fact]
		public void TradeOffersAreWorthTheirItemsAndNeverSwapAnItemForItself()
		{
			Session s = NewRun();
			GameController gc = Gc;
			// Maps an id to its value by range: below 200 from weaponDate, 200 to 399 from
			// foodDate at id - 200, 400 and up from partDate at id - 400.
			Func<int, float> value = id => id < 200 ? gc.weaponDate[id].value : id < 400 ? gc.foodDate[id - 200].value : gc.partDate[id - 400].value;
			List<TradeRandom> traders = new List<TradeRandom>();
			for (int i = 0; i < 20; i++)
			{
				TradeRandom t = new GameObject("Offers").AddComponent<TradeRandom>();
				// Twenty traveller traders start with empty recipe lists, and the wait lets each
				// fill its own offers before the rules are checked.
				t.isTraveller = true;
				t.tradeRecipes = new List<TradeRecipe>();
				traders.Add(t);
			}
			s.Run("wait 0.1");
			foreach (TradeRandom t in traders)
			{
				Assert.InRange(t.tradeRecipes.Count, 1, 5);
				foreach (TradeRecipe r in t.tradeRecipes)
				{
					Assert.NotEqual(r.playerItemID, r.NPCItemID);
					// The wanted item's value is capped at 30 plus 0.06 per unit of
					// coveredDistance; at a distance of 1000 the cap is 90.
					Assert.InRange(value(r.playerItemID), 0f, 30f + 0.06f * gc.coveredDistance);
					Assert.True(value(r.NPCItemID) <= 1.5f * r.playerItemNum * value(r.playerItemID));
					Assert.InRange(r.NPCItemNum, 1, 99);
					// tradeValue is the ratio of the two sides' totals: one item worth 15 for two
					// worth 10 gives 15 / 20 = 0.75.
					Assert.Equal(value(r.NPCItemID) * r.NPCItemNum / (value(r.playerItemID) * r.playerItemNum), r.tradeValue, 3);
				}
			}
		}
	}
}
