// Houses, fights, talk and mini-games in a run (issue 6), through the start's scene builders and commands; then the
// rules they rest on.
using System;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;
using static Tests.Session;

namespace Tests
{
	public class FightTests
	{
		/// <summary>
		/// Treats the length of each inventory entry's getDayTime list as the units that entry
		/// holds and adds them over every entry with this ID, so split stacks count together; an ID
		/// not held gives 0.
		/// </summary>
		static int Count(int itemID)
		{
			return Hero.inventoryItem.Where(i => i.itemID == itemID).Sum(i => i.getDayTime.Count);
		}

		/// <summary>
		/// All units held over every ID; tests read it before and after a step and compare the two
		/// to measure loot.
		/// </summary>
		static int Items
		{
			get { return Hero.inventoryItem.Sum(i => i.getDayTime.Count); }
		}

		// Every roll comes out at the same point of its range, so a rule's threshold decides alone.
		sealed class Fixed : System.Random
		{
			/// <summary>
			/// The point of the range every roll lands on. The tests pass 0.1, 0.5 or 0.6.
			/// </summary>
			readonly double at;

			internal Fixed(double at)
			{
				this.at = at;
			}

			/// <summary>
			/// NextDouble and any other member built on Sample return the fixed point.
			/// </summary>
			protected override double Sample()
			{
				return at;
			}

			/// <summary>
			/// Maps the point linearly onto [min, max), truncating. For example, Next(0, 10) at 0.6
			/// gives 0 + (int)(10 × 0.6) = 6, and at 0.5 gives 5.
			/// </summary>
			public override int Next(int min, int max)
			{
				return min + (int)((max - min) * at);
			}
		}

		// Runs the calls with every roll at that point, then gives the game its ordinary rolls back.
		static void Rolls(double at, Action calls)
		{
			// The game draws its rolls from this generator, so everything run inside calls sees
			// the same value.
			UnityEngine.Random.generator = new Fixed(at);
			try
			{
				calls();
			}
			finally
			{
				// Runs even when an assertion inside calls throws, so later steps never keep the
				// fixed rolls.
				UnityEngine.Random.generator = new System.Random();
			}
		}

		static object Call(string method)
		{
			// Looks up a private, parameterless instance method of GameController by name and
			// invokes it on the running controller. Its return value is boxed, or null for a void
			// method.
			return typeof(GameController).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, Type.EmptyTypes).Invoke(Gc, null);
		}

		// The fight's private state (attack style, armed crit) as the controller holds it.
		static object Field(string name, object value = null)
		{
			// Reads a private controller field after an optional write. A null value means read
			// only, so this helper can never set a field to null. A boxed value has to match the
			// field's type.
			FieldInfo f = typeof(GameController).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
			if (value != null)
				f.SetValue(Gc, value);
			return f.GetValue(Gc);
		}

		// Numbers for the shown safe that make its sum, or null when the shown ones already do.
		static int[] SafeAnswer()
		{
			// Searches for digits that make the safe's sum. CountNowFinalNum reads the shown nums,
			// so each candidate is written into them in turn, and the shown digits are put back
			// before returning.
			MathGameUI safe = Gc.findMathUI;
			MethodInfo sum = typeof(MathGameUI).GetMethod("CountNowFinalNum", BindingFlags.Instance | BindingFlags.NonPublic);
			int[] shown = (int[])safe.nums.Clone();
			if ((int)sum.Invoke(safe, null) == safe.finalNum)
				return null;
			int[] answer = null;
			// Walks all 9 × 9 × 9 = 729 combinations of digits 1 to 9 and stops at the first
			// match. For example, i = 100 gives 1 + 100/81 = 2, then 1 + 11 % 9 = 3, then 1 + 100
			// % 9 = 2. If nothing matches, it returns null.
			for (int i = 0; i < 729 && answer == null; i++)
			{
				safe.nums[0] = 1 + i / 81;
				safe.nums[1] = 1 + i / 9 % 9;
				safe.nums[2] = 1 + i % 9;
				if ((int)sum.Invoke(safe, null) == safe.finalNum)
					answer = (int[])safe.nums.Clone();
			}
			// Puts the shown digits back so the caller still sees the safe as it was.
			shown.CopyTo(safe.nums, 0);
			return answer;
		}

		[Fact]
		public void AHouseIsPickedOpenSearchedRoomByRoomAndLeft()
		{
			Session s = NewRun();
			Hero.GetItem(426);
			Hero.inte = 20;
			Meet("民房");
			// Before the lock is picked, the indoor button is disabled, and the click command
			// reports that it can't be clicked.
			Assert.Contains("can't be clicked", s.Run("wait 0.2", "click SpeMenu/IndoorButton"));
			Assert.Equal("撬锁", Session.Get<UILabel>("SpeMenu/Button2/Label").text);
			s.Run("click SpeMenu/Button2", "wait 1.5");
			// Picking the lock while holding item 426 uses it up.
			Assert.Equal(0, Count(426));
			// The rooms are laid out while every roll comes out the same: three rooms, each door after the first locked.
			Rolls(0.6, () => s.Run("click SpeMenu/IndoorButton", "wait 1.5"));
			Assert.True(Gc.isIndoor);
			Assert.Equal("民房", Gc.indoorLabel.text);
			Assert.Equal(3, Gc.roomController.rooms.Length);
			// The outdoor backdrop is hidden while the hero is inside.
			Assert.False(Gc.backGroundNow[0].activeSelf);

			// A ground that comes due indoors, where the other ground would be picked, waits for the way out: the hero's
			// speed and the indoor ground's label stay.
			GroundController ground = Gc.GetComponent<GroundController>();
			float speed = Hero.speed;
			// A negative distance makes the next ground change due on the next frame.
			ground.nextGroundDistance = -1f;
			Rolls(ground.nowGround == ground.allGroundDatas[0] ? 0.6 : 0.1, () => s.Run("wait 0.1"));
			Assert.Equal(speed, Hero.speed);
			Assert.Equal(LTLocalization.GetText("室内"), ground.groundUIText.text);

			// The hall's cabinet gives its loot once the hero stands near it.
			GameObject cabinet = Gc.roomController.gameObject.GetComponentsInChildren<Furniture>().First(f => f.GetComponent<UISprite>().spriteName == "柜子").gameObject;
			int items = Items;
			s.Run("click GoButton");
			// Walks on, polling for up to 10 s until the hero is within one unit of the cabinet.
			Assert.True(s.WaitFor(() => Mathf.Abs(cabinet.transform.position.x - Hero.transform.position.x) < 1f, 10f));
			s.Run("click RoomController/Furniture(Clone)");
			Assert.InRange(Items - items, 2, 4);
			// The cabinet's collider is switched off once it is looted, so it can't give loot
			// twice.
			Assert.False(cabinet.GetComponent<Collider>().enabled);

			// Each locked door stops the hero and runs its own choices; the bedroom's safe asks for a sum: a wrong one gives
			// the try back, the right one opens it; the exit ends the visit.
			int doors = 0, safes = 0;
			// Capped at 60 half-second steps, so the loop ends even if the hero never leaves the
			// house.
			for (int i = 0; i < 60 && Gc.isIndoor; i++)
			{
				s.Run("wait 0.5");
				GameObject now = Gc.nowEventObject;
				if (now != null && now.GetComponent<EventPointData>().eventName == "保险箱")
				{
					safes++;
					s.Run("click SpeMenu/Button0");
					// If the shown digits already make the sum, one press on digit 0 spoils them,
					// which guarantees the first try is wrong.
					if (SafeAnswer() == null)
						s.Run("click MathGameUI/0");
					s.Run("click MathGameUI/Sure");
					// A wrong sum doesn't spend the choice; one try is still left.
					Assert.Equal(1, now.GetComponent<EventPointData>().eventChoices[0].nowLeftTimes);
					s.Run("click SpeMenu/Button0");
					// When the digits already match, the answer is the shown digits, so no presses
					// follow.
					int[] answer = SafeAnswer() ?? Gc.findMathUI.nums;
					for (int n = 0; n < 3; n++)
						for (int k = (answer[n] - Gc.findMathUI.nums[n] + 9) % 9; k > 0; k--)
							s.Run("click MathGameUI/" + n);
					items = Items;
					s.Run("click MathGameUI/Sure", "wait 2.5");
					Assert.InRange(Items - items, 2, 4);
				}
				if (now != null && now.GetComponent<Door>() != null)
				{
					doors++;
					// A locked door stops the walk until it is dealt with.
					Assert.False(Gc.going);
					Assert.Equal("撬锁", Session.Get<UILabel>("SpeMenu/Button2/Label").text);
					s.Run("click SpeMenu/Button2", "wait 1.5");
					Assert.True(now.GetComponent<Door>().opened);
				}
				// Starts walking again after any stop, so the hero moves on to the next door, the
				// safe, or the exit.
				if (!Gc.going)
					s.Run("click GoButton");
			}
			// Two locked doors, matching the three rooms laid out under the fixed rolls.
			Assert.Equal(2, doors);
			Assert.Equal(1, safes);
			Assert.False(Gc.isIndoor);
			s.Run("wait 0.1");
			// After leaving, the ground countdown is armed again, the rooms are cleared down to
			// one child, and the backdrop is shown again.
			Assert.True(ground.nextGroundDistance > 0f);
			Assert.Equal(1, Gc.roomController.transform.childCount);
			Assert.True(Gc.backGroundNow[0].activeSelf);
		}

		[Fact]
		public void AnEnemyIsFoughtUnarmedAndItsLootAndExpAreWon()
		{
			Session s = NewRun();
			// A seeded generator makes the fight's rolls repeat from run to run.
			UnityEngine.Random.generator = new System.Random(1);
			GameObject robber = Meet("强盗");
			NPC npc = robber.GetComponent<NPC>();
			s.Run("wait 0.2");
			Assert.True(Gc.fighting);
			Assert.Same(robber, Gc.enemy);
			Assert.False(Gc.going);
			s.Run("click StartFightButton");
			// The first press only opens a confirmation menu; the fight starts on Sure.
			Assert.False(Gc.fightingStarted);
			Assert.NotNull(Session.Find("SureStartFightMenu/Sure"));
			// Tab 2 of the fight choices sets attackStyle to 2.
			s.Run("click SureStartFightMenu/Sure", "click \"FightChoice/Tab 2\"");
			Assert.True(Gc.fightingStarted);
			Assert.Equal(2, Field("attackStyle"));
			Assert.Equal("强盗", Session.Get<UILabel>("NPCUIObject/NPCname").text);
			float hp = npc.hp;
			Assert.True(s.WaitFor(() => npc.hp < hp, 5f));
			// The damage popup shows the loss with one decimal. For example, hp going from 20 to
			// 16.5 shows "-3.5".
			Assert.Contains(Session.Find("ForGroundPanel").GetComponentsInChildren<UILabel>(), l => l.text == "-" + (hp - npc.hp).ToString("f1"));

			Hero.critAttackNum = 100f;
			// With critAttackNum at 100, CritButton arms a crit. Its flag and icon stay until the
			// next blow lands, and that blow deals at least maxDamage.
			s.Run("wait 0.1", "click CritButton");
			Assert.True((bool)Field("playerCritAttack"));
			Assert.NotNull(Session.Find("GameUI/CritIcon"));
			hp = npc.hp;
			Assert.True(s.WaitFor(() => npc.hp < hp, 5f));
			Assert.True(hp - npc.hp >= Hero.maxDamage);
			Assert.False((bool)Field("playerCritAttack"));
			Assert.Null(Session.Find("GameUI/CritIcon"));

			int items = Items;
			float exp = Hero.exp;
			// The enemy's loot IDs are read before the fight ends so they can be checked in the
			// hero's bag afterwards.
			int[] loot = npc.inventoryItemID;
			Assert.True(s.WaitFor(() => !Gc.fighting, 30f));
			// A beaten enemy ends in state −2; an enemy that wins ends in −1, as in
			// LosingAFightIsDeath.
			Assert.Equal(-2, npc.state);
			Assert.True(Hero.hp > 0);
			Assert.Equal(items + loot.Length, Items);
			Assert.All(loot, id => Assert.True(Count(id) > 0));
			// Experience either grew, or a level-up reset it.
			Assert.True(Hero.exp > exp || Hero.level > 1);
			// The kill counter in PlayerPrefs goes up by one.
			Assert.Equal(1, PlayerPrefs.GetInt("ach_TotalKill"));
		}

		[Fact]
		public void ACrateOpensWhenEveryBoardIsPriedAndStaysShutOnAMiss()
		{
			Session s = NewRun();
			Meet("木箱");
			s.Run("wait 0.2", "click SpeMenu/Button0");
			OpenBigBoxUI crate = Gc.findBoxUI;
			Assert.True(crate.gameObject.activeInHierarchy);
			int items = Items;
			// One press pries every board under the marker.
			while (crate.posUnlocked.Contains(false))
			{
				// Waits until some board that isn't pried yet sits within 8 units of the moving
				// marker, then presses. The loop ends once every posUnlocked is true.
				Assert.True(s.WaitFor(() => crate.pos.Where((p, i) => !crate.posUnlocked[i]).Any(p => Mathf.Abs(p.transform.localPosition.x - crate.mainPoint.transform.localPosition.x) < 8f), 10f));
				s.Run("click FindBoxUI/PryButton");
			}
			s.Run("wait 0.5");
			Assert.False(crate.gameObject.activeSelf);
			Assert.InRange(Items - items, 2, 4);
			// Once the crate closes, the no-go icon is hidden and the hero can walk again.
			Assert.False(Gc.noGoIcon.activeSelf);

			s.Run("click GoButton", "wait 0.2");
			Meet("大木箱");
			s.Run("wait 0.2", "click SpeMenu/Button0");
			// For the second crate, waits until every board is more than 30 units from the marker,
			// so the press misses.
			Assert.True(s.WaitFor(() => crate.pos.All(p => Mathf.Abs(p.transform.localPosition.x - crate.mainPoint.transform.localPosition.x) > 30f), 10f));
			s.Run("click FindBoxUI/PryButton", "wait 0.5");
			Assert.False(crate.gameObject.activeSelf);
			// A missed pry closes the crate without giving postcard 1.
			Assert.False(Hero.postCard[1]);
			Assert.False(Gc.noGoIcon.activeSelf);
		}

		[Fact]
		public void TheKingTalksThenArmWrestlesLosingToSlackAndGivingAPostcardToMashing()
		{
			Session s = NewRun();
			Meet("KING");
			// Two talk steps come before the wrestling choice appears.
			s.Run("wait 0.2", "click SpeMenu/Button0", "click SpeMenu/Button0");
			Assert.Equal("扳手腕", Session.Get<UILabel>("SpeMenu/Button1/Label").text);
			// One press and then 6 s of slack loses the match: the wrestling UI closes and no
			// postcard is given.
			s.Run("click SpeMenu/Button1", "click WrestUI/WrestButton", "wait 6");
			Assert.Null(Session.Find("GameUI/WrestUI"));
			Assert.False(Hero.postCard[0]);
			int str = Hero.str;
			s.Run("click SpeMenu/Button1");
			// Mashes the button, at most 40 presses, until the wrestling UI closes.
			for (int i = 0; i < 40 && Session.Find("GameUI/WrestUI") != null; i++)
				s.Run("click WrestUI/WrestButton");
			Assert.Null(Session.Find("GameUI/WrestUI"));
			Assert.True(Hero.postCard[0]);
			// Winning gives postcard 0, one point of str, and the stored postcard flag; the
			// wrestling choice is then removed.
			Assert.Equal(str + 1, Hero.str);
			Assert.Equal(1, PlayerPrefs.GetInt("Postcard0"));
			Assert.Null(Session.Find("SpeMenu/Button1"));
		}

		static string Bubble(GameObject npc)
		{
			// The text in the given NPC's speech bubble.
			return npc.GetComponent<NPC>().NPCTalkUI.transform.FindChild("NPCTalkText").GetComponent<UILabel>().text;
		}

		static string[] Choices()
		{
			// Labels of SpeMenu buttons 0 to 3 in order, skipping buttons that don't exist, so the
			// array holds only the choices shown.
			return Enumerable.Range(0, 4).Select(i => Session.Find("SpeMenu/Button" + i)).Where(b => b != null).Select(b => b.transform.FindChild("Label").GetComponent<UILabel>().text).ToArray();
		}

		[Fact]
		public void ScriptedTalksAdvanceAndTheChefAndTheTeacherRebuildTheirChoices()
		{
			Session s = NewRun();
			GameObject chef = Meet("壮壮");
			s.Run("wait 0.2");
			Assert.Equal("叔叔，你饿不饿？", Bubble(chef));
			// At first only the talk choice is offered; the second talk line rebuilds the menu
			// with two answers.
			Assert.Equal(new[] { "交谈" }, Choices());
			s.Run("click SpeMenu/Button0");
			Assert.Equal("有点饿了", Session.Get<UILabel>("PlayerTalkUI/NPCTalkText").text);
			s.Run("click SpeMenu/Button0");
			Assert.Equal("爸爸说客人可以吃壮壮煮的肉，你是客人吗？", Bubble(chef));
			Assert.Equal(new[] { "交谈", "是", "不是" }, Choices());
			s.Run("click SpeMenu/Button1");
			// Answering with choice 1 gives one item 210.
			Assert.Equal(1, Count(210));
			s.Run("click GoButton", "wait 0.5");

			GameObject teacher = Meet("老师");
			s.Run("wait 0.2", "click SpeMenu/Button0");
			Assert.Equal("那么第一个问题，世界的形状是什么样的？", Bubble(teacher));
			Assert.Equal(new[] { "问题", "方形", "球形", "三角形" }, Choices());
			s.Run("click SpeMenu/Button1");
			// Choice 1 leaves the question and its answers unchanged.
			Assert.Equal(new[] { "问题", "方形", "球形", "三角形" }, Choices());
			s.Run("click SpeMenu/Button2");
			// Choice 2 moves on to the next question and rebuilds the answers. On that question,
			// choice 1 moves on again.
			Assert.Equal(new[] { "问题", "万有引力", "大地之母", "真神威压" }, Choices());
			s.Run("click SpeMenu/Button1");
			Assert.Equal(new[] { "问题", "没有", "很少", "很多" }, Choices());
		}

		[Fact]
		public void TheFullScreenDialogueWalksThroughItsLinesAndCanBeSkipped()
		{
			Session s = NewRun();
			Meet("陌生人");
			s.Run("wait 0.2", "click SpeMenu/Button0", "wait 1");
			// While the full-screen dialogue plays, time runs at 0.01.
			Assert.Equal(0.01f, Time.timeScale);
			Assert.Equal("你也是从营地逃出来的？", Session.Get<UILabel>("VerySpeTalkUI/Talk2/Text").text);
			Assert.Equal("陌生人", Session.Get<UISprite>("VerySpeTalkUI/Face2").spriteName);
			s.Run("click VerySpeTalkUI", "wait 1");
			Assert.Equal("是的，我要回家", Session.Get<UILabel>("VerySpeTalkUI/Talk1/Text").text);
			Assert.Equal("男主开心", Session.Get<UISprite>("VerySpeTalkUI/Face1").spriteName);
			// Skip closes the dialogue at once and restores normal time. The hero can walk again.
			s.Run("click VerySpeTalkUI/Skip", "wait 1");
			Assert.Null(Session.Find("VerySpeTalkUI"));
			Assert.Equal(1f, Time.timeScale);
			Assert.False(Gc.speTalkingContinuing);
			Assert.False(Gc.noGoIcon.activeSelf);
		}

		[Fact]
		public void GiftsToAChildOrABeggarLowerInfamy()
		{
			Session s = NewRun();
			Hero.GetItem(201);
			Hero.GetItem(205);
			Hero.GetItem(405);
			// Infamy starts at 10. A gift of item 405 to the child takes off 3 and uses the item
			// up.
			Gc.infamy = 10f;
			Meet("难民儿童");
			s.Run("wait 0.2", "click SpeMenu/Button2");
			Assert.Equal(7f, Gc.infamy);
			Assert.Equal(0, Count(405));
			// With no second item 405, choice 2 only gets a spoken line from the hero.
			s.Run("click SpeMenu/Button2");
			Assert.Equal("我没有玩具了", Session.Get<UILabel>("PlayerTalkUI/NPCTalkText").text);
			s.Run("click GoButton", "wait 0.5");
			Meet("乞丐");
			int items = Items;
			s.Run("wait 0.2", "click SpeMenu/Button1");
			// The beggar takes one unit from the bag, and infamy drops to 6.
			Assert.Equal(items - 1, Items);
			Assert.Equal(6f, Gc.infamy);
		}

		[Fact]
		public void AnAirRaidBombsItsPointsInTurnAndHurtsWhoeverIsNear()
		{
			Session s = NewRun();
			GameObject raid = Meet("空袭");
			s.Run("wait 0.1");
			Hero.hp = 50f;
			// The hero stands on the second bomb point; a walker on the fourth.
			raid.transform.localPosition += new Vector3(150f, 0f, 0f);
			GameObject walker = NGUITools.AddChild(Gc.backGroundNow[0], Resources.Load("WorldEventPrefab/路人") as GameObject);
			walker.transform.localPosition = raid.transform.localPosition + new Vector3(450f, 0f, 0f);
			walker.GetComponent<NPC>().noMove = true;
			float npcHp = walker.GetComponent<NPC>().hp;
			var blasts = new System.Collections.Generic.List<float>();
			// The hero's hp just before each blast, as resting heals meanwhile.
			float before = 0f, hit = 0f;
			for (int i = 0; i < 4; i++)
			{
				// The second operand runs only while there is no explosion yet, so before keeps
				// the hero's hp from the last poll before the blast; it is never below 0, so it
				// never ends the wait.
				Assert.True(s.WaitFor(() => raid.transform.FindChild("Explosion(Clone)") != null || (before = Hero.hp) < 0f, 2f));
				blasts.Add(raid.transform.FindChild("Explosion(Clone)").localPosition.x);
				// The point at −150 is the one the hero stands on, and its blast's damage is
				// measured from there.
				if (Math.Round(blasts[i]) == -150)
					hit = before - Hero.hp;
				s.Run("wait 1.2");
			}
			// Sorting checks that all four points were bombed whatever order they went off in.
			Assert.Equal(new[] { -450f, -150f, 150f, 450f }, blasts.Select(x => (float)Math.Round(x)).OrderBy(x => x));
			Assert.InRange(hit, 8f, 15f);
			// Being hit adds one of buffs 18 to 20.
			Assert.Contains(Hero.playerBuffs, b => b.buffID >= 18 && b.buffID <= 20);
			Assert.InRange(npcHp - walker.GetComponent<NPC>().hp, 8f, 15f);
		}

		[Fact]
		public void LosingAFightIsDeath()
		{
			Session s = NewRun();
			Hero.GetItem(0);
			Hero.UseItem(0);
			Hero.hp = 1f;
			NPC brute = Meet("强盗").GetComponent<NPC>();
			// The enemy is made much tougher, so the hero at 1 hp loses.
			brute.hp = 500f;
			brute.con = 50;
			s.Run("wait 0.2", "click StartFightButton");
			Assert.True(Gc.fightingStarted);
			Assert.True(s.WaitFor(() => Gc.gameOverUI.activeSelf, 20f));
			Assert.True(Gc.playerDead);
			Assert.False(Gc.fighting);
			Assert.Equal(-1, brute.state);
		}

		// The rules the fight rests on, with every roll at its middle: the hit chance is the base accuracy times 1, 1.4, 0.6
		// or 0.8 by style and the damage times 1, 0.6, 1.4 or 0.8; a dodge stops a plain hit but not a crit.
		[Fact]
		public void AttackStylesTradeHitChanceForDamageAndCritsCannotBeDodged()
		{
			Session s = NewRun();
			NPC npc = Meet("强盗").GetComponent<NPC>();
			s.Run("wait 0.2");
			// Marks the fight as started without going through the start menu, so the private
			// attack methods can be called directly.
			Gc.fightingStarted = true;
			float[] lost = new float[4];
			Rolls(0.5, () =>
			{
				Field("attackStyle", 1);
				// At a middle roll, style 1's raised chance clears the roll and style 2's lowered
				// chance does not, so the base accuracy lies between the two.
				Assert.True((bool)Call("PlayerAttackSuccess"));
				Field("attackStyle", 2);
				Assert.False((bool)Call("PlayerAttackSuccess"));
				// Clears the miss left by the failed check above, so each PlayerAttack below
				// lands.
				Field("playerIsMiss", false);
				for (int style = 0; style < 4; style++)
				{
					Field("attackStyle", style);
					float hp = npc.hp;
					Call("PlayerAttack");
					lost[style] = hp - npc.hp;
				}
				Field("attackStyle", 0);
				// With agl 60, the enemy dodges the plain hit at this roll, and its hp is
				// unchanged.
				npc.agl = 60;
				float before = npc.hp;
				Call("PlayerAttack");
				Assert.Equal(before, npc.hp);
				// A crit gets through the same dodge, dealing the plain damage times
				// cirtAtkPercent.
				Field("playerIsCrit", true);
				Call("PlayerAttack");
				Assert.Equal(lost[0] * Hero.cirtAtkPercent, before - npc.hp, 3);
			});
			// At the middle roll, damage is the mean of min and max. For example, 4 and 8 give 6.
			Assert.Equal((Hero.minDamage + Hero.maxDamage) / 2f, lost[0], 3);
			Assert.Equal(new[] { 0.6f, 1.4f, 0.8f }, lost.Skip(1).Select(l => (float)Math.Round(l / lost[0], 3)));
		}

		// Defending (the "Defencestat" to "Defenceend" stretch of the defence animation) halves a blow; the guarded style
		// takes 0.8 of it.
		[Fact]
		public void DefendingHalvesABlowAndTheGuardedStyleTakesLess()
		{
			Session s = NewRun();
			Meet("强盗");
			// The defence stretch starts within 0.2 s of the press and is over 0.8 s later.
			s.Run("wait 0.2", "click DefenceButton", "wait 0.2");
			Assert.True(Gc.playerDefencing);
			s.Run("wait 0.8");
			Assert.False(Gc.playerDefencing);
			float[] lost = new float[3];
			Rolls(0.5, () =>
			{
				for (int i = 0; i < 3; i++)
				{
					// Pass 0 is plain, pass 1 defends, and pass 2 uses style 3 without defending.
					Gc.playerDefencing = i == 1;
					Field("attackStyle", i == 2 ? 3 : 0);
					float hp = Hero.hp;
					Call("NPCAttack");
					lost[i] = hp - Hero.hp;
				}
			});
			Assert.True(lost[0] > 0f);
			Assert.Equal(lost[0] * 0.5f, lost[1], 3);
			Assert.Equal(lost[0] * 0.8f, lost[2], 3);
		}

		// A held lockpick (426) is used up and makes the odds half as high again: a 40 % lock fails a roll of 50 bare and
		// opens with it.
		[Fact]
		public void ALockpickIsUsedUpAndRaisesTheOddsByHalf()
		{
			Session s = NewRun();
			Meet("民房");
			s.Run("wait 0.2");
			// This is the lock-pick choice of the house event.
			EventChoice pick = Gc.GetComponent<EventData>().littleEventData[3].eventChoices[2];
			pick.baseChance = 40;
			// With no attribute effect and no added rate, the odds are exactly the base 40. Held,
			// the pick raises them to 60, which beats a roll of 50.
			pick.effectRate = 0;
			Field("eventNum", 2);
			Rolls(0.5, () =>
			{
				Hero.workSuccessAddRate = 0f;
				Call("FinishLockPickDoor");
				// The bare attempt fails, so the door stays shut.
				Assert.False(Gc.indoorButton.GetComponent<UIButton>().isEnabled);
				Hero.GetItem(426);
				Call("FinishLockPickDoor");
			});
			Assert.True(Gc.indoorButton.GetComponent<UIButton>().isEnabled);
			Assert.Equal(0, Count(426));
		}

		// The safe's sum is worked out with a product first: 2 + 3 * 4 is 14.
		[Fact]
		public void TheSafesSumTakesTheProductFirst()
		{
			NewRun();
			MathGameUI safe = Gc.findMathUI;
			MethodInfo sum = typeof(MathGameUI).GetMethod("CountNowFinalNum", BindingFlags.Instance | BindingFlags.NonPublic);
			safe.nums = new[] { 2, 3, 4 };
			// Each case sets the two operators on 2, 3 and 4: 2 + 3 × 4 = 14, 2 × 3 − 4 = 2, 2 − 3
			// + 4 = 3, and 2 − 3 × 4 = −10.
			foreach ((string a, string b, int total) in new[] { ("+", "*", 14), ("*", "-", 2), ("-", "+", 3), ("-", "*", -10) })
			{
				safe.mark1.text = a;
				safe.mark2.text = b;
				Assert.Equal(total, sum.Invoke(safe, null));
			}
		}
	}
}
