/*
 * Implements the encounter actions a player can pick at an event point. Most are two-step: a
 * starter calls StartDoingStuff with a label, a number and the name of its Finish method as a
 * string, and that Finish method rolls CanSuccess, changes player states, grants or removes items
 * and may reopen the route. Every method works on the shared nowEventObject and the player object,
 * so both must be set before any of them runs. Obstacle actions hide noGoIcon and call
 * GoButtonClicked when they succeed. NPC actions instead rewrite NPCTalkText, isEnemy or the
 * EventPointData choice list, then call RefreshSpeMenu so the menu shows the new choices.
 */
using UnityEngine;
public partial class GameController : MonoBehaviour
{
	/// <summary>
	/// A CanSuccess roll grants one random food-type item at the event object's position. A further
	/// CanSuccess(0.5f) roll, made only after the first succeeded, can add a second item. State
	/// index 1 falls by 3 on success and by 6 on failure.
	/// </summary>
	private void FinishHitVending()
	{
		if (CanSuccess())
		{
			player.GetComponent<Player>().PlayerTalk("噢噢！有商品滚出来了！");
			player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.foodType, 0, 30), nowEventObject.transform.position);
			if (CanSuccess(0.5f))
			{
				player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.foodType, 0, 30), nowEventObject.transform.position);
			}
			player.GetComponent<Player>().ChangeState(1, -3f);
		}
		else
		{
			player.GetComponent<Player>().PlayerTalk("都被打凹了，怎么没东西出来呢？");
			player.GetComponent<Player>().ChangeState(1, -6f);
		}
	}

	private void SearchGarbage()
	{
		// The third argument names FinishSearchGarbage as a string, so renaming that method means
		// updating this string as well; the same holds for every StartDoingStuff call in this
		// file.
		StartDoingStuff("翻找", 1.5f, "FinishSearchGarbage");
		player.GetComponent<Player>().PlayerTalk("别人的垃圾可能是我的珍宝");
	}

	/// <summary>
	/// Same loot pattern as the vending machine, but the item types are weapon, food and part,
	/// combined with bitwise OR. State index 1 drops by 5 whether or not anything is found.
	/// </summary>
	private void FinishSearchGarbage()
	{
		if (CanSuccess())
		{
			player.GetComponent<Player>().PlayerTalk("还算有所收获");
			player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.weaponType | TypeLimit.foodType | TypeLimit.partType, 0, 40), nowEventObject.transform.position);
			if (CanSuccess(0.5f))
			{
				player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.weaponType | TypeLimit.foodType | TypeLimit.partType, 0, 40), nowEventObject.transform.position);
			}
			player.GetComponent<Player>().ChangeState(1, -5f);
		}
		else
		{
			player.GetComponent<Player>().PlayerTalk("一无所获啊，可惜了");
			player.GetComponent<Player>().ChangeState(1, -5f);
		}
	}

	private void SearchDeadBody()
	{
		StartDoingStuff("翻找", 1f, "FinishSearchDeadBody");
		player.GetComponent<Player>().PlayerTalk("反正他们也用不上了");
	}

	/// <summary>
	/// Identical to FinishSearchGarbage except that failure costs only 3 on state index 1 instead
	/// of 5.
	/// </summary>
	private void FinishSearchDeadBody()
	{
		if (CanSuccess())
		{
			player.GetComponent<Player>().PlayerTalk("还算有所收获");
			player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.weaponType | TypeLimit.foodType | TypeLimit.partType, 0, 40), nowEventObject.transform.position);
			if (CanSuccess(0.5f))
			{
				player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.weaponType | TypeLimit.foodType | TypeLimit.partType, 0, 40), nowEventObject.transform.position);
			}
			player.GetComponent<Player>().ChangeState(1, -5f);
		}
		else
		{
			player.GetComponent<Player>().PlayerTalk("一无所获啊，可惜了");
			player.GetComponent<Player>().ChangeState(1, -3f);
		}
	}

	private void BuryFirstSkull()
	{
		StartDoingStuff("掩埋", 2f, "FinishBuryFirstSkull");
		player.GetComponent<Player>().PlayerTalk("安息吧");
	}

	/// <summary>
	/// Has no roll: it raises state index 1 by 40, lowers indices 2 and 3 by 5 each and adds buff
	/// 15 with 60f. Unlike FinishBuryDeadBody, it leaves the event object active.
	/// </summary>
	private void FinishBuryFirstSkull()
	{
		player.GetComponent<Player>().ChangeState(1, 40f);
		player.GetComponent<Player>().ChangeState(2, -5f);
		player.GetComponent<Player>().ChangeState(3, -5f);
		player.GetComponent<Player>().AddBuff(15, 60f);
	}

	private void BuryDeadBody()
	{
		StartDoingStuff("掩埋", 2f, "FinishBuryDeadBody");
		player.GetComponent<Player>().PlayerTalk("安息吧");
	}

	private void FinishBuryDeadBody()
	{
		player.GetComponent<Player>().ChangeState(1, 40f);
		player.GetComponent<Player>().ChangeState(2, -5f);
		player.GetComponent<Player>().ChangeState(3, -5f);
		player.GetComponent<Player>().AddBuff(15, 60f);
		// The event object is deactivated only after the state and buff changes have been applied,
		// and DeactiveEventButton(false) follows it.
		nowEventObject.SetActive(false);
		DeactiveEventButton(false);
	}

	private void GetHumanMeat()
	{
		StartDoingStuff("取肉", 2f, "FinishGetHumanMeat");
		// Only a startJob of exactly "屠夫" gets the second line; any other value, including an
		// unset one, gets the first.
		player.GetComponent<Player>().PlayerTalk((!(startJob == "屠夫")) ? "真的要这么做吗？" : "虽然之前没试过这个");
	}

	/// <summary>
	/// Always grants one item 209. A "屠夫" start job gains 10 on state index 1 and gets an extra 60%
	/// roll through Random.value &lt; 0.6f. Any other job loses 50 and receives only the one item.
	/// </summary>
	private void FinishGetHumanMeat()
	{
		player.GetComponent<Player>().PlayerTalk((!(startJob == "屠夫")) ? "让你发挥剩余价值吧？" : "肉质不错");
		player.GetComponent<Player>().ChangeState(1, (!(startJob == "屠夫")) ? (-50) : 10);
		player.GetComponent<Player>().GetItem(209, nowEventObject.transform.position);
		if (startJob == "屠夫" && UnityEngine.Random.value < 0.6f)
		{
			player.GetComponent<Player>().GetItem(209, nowEventObject.transform.position);
		}
	}

	private void VisitRelic()
	{
		StartDoingStuff("参观", 2f, "FinishVisitRelic");
		player.GetComponent<Player>().PlayerTalk("虽然好像不是干这种事情的时候");
	}

	/// <summary>
	/// Has no failure roll: it always raises state index 1 by 50 and adds buff 14 with 90f.
	/// </summary>
	private void FinishVisitRelic()
	{
		player.GetComponent<Player>().PlayerTalk("感觉心情平静了不少");
		player.GetComponent<Player>().ChangeState(1, 50f);
		player.GetComponent<Player>().AddBuff(14, 90f);
	}

	private void SearchRelic()
	{
		StartDoingStuff("探索", 2.5f, "FinishSearchRelic");
		player.GetComponent<Player>().PlayerTalk("别人的垃圾可能是我的珍宝");
	}

	/// <summary>
	/// Draws from the same three item types as the garbage search but passes 0 and 25, and its
	/// bonus roll is CanSuccess(0.6f). Success raises state index 1 by 5; failure lowers it by 3.
	/// </summary>
	private void FinishSearchRelic()
	{
		if (CanSuccess())
		{
			player.GetComponent<Player>().PlayerTalk("这或许是游客扔下的？");
			player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.weaponType | TypeLimit.foodType | TypeLimit.partType, 0, 25), nowEventObject.transform.position);
			if (CanSuccess(0.6f))
			{
				player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.weaponType | TypeLimit.foodType | TypeLimit.partType, 0, 25), nowEventObject.transform.position);
			}
			player.GetComponent<Player>().ChangeState(1, 5f);
		}
		else
		{
			player.GetComponent<Player>().PlayerTalk("没找到啥东西可捡的");
			player.GetComponent<Player>().ChangeState(1, -3f);
		}
	}

	private void EatAnimalMeat()
	{
		StartDoingStuff("饱餐", 2f, "FinishEatAnimalMeat");
		player.GetComponent<Player>().PlayerTalk("没事没事，想想贝爷");
	}

	private void FinishEatAnimalMeat()
	{
		player.GetComponent<Player>().PlayerTalk("好想吐");
		// The double negation means a "饲养员" start job loses nothing on state index 1 and every
		// other job loses 15. State index 2 always gains 30.
		player.GetComponent<Player>().ChangeState(1, (!(startJob != "饲养员")) ? 0 : (-15));
		player.GetComponent<Player>().ChangeState(2, 30f);
		// Random.Range(0, 2) returns 0 or 1, so buff 22 is added on about half the calls.
		if (UnityEngine.Random.Range(0, 2) == 0)
		{
			player.GetComponent<Player>().AddBuff(22, 20f);
		}
	}

	private void GetAnimalMeat()
	{
		StartDoingStuff("取肉", 2f, "FinishGetAnimalMeat");
		player.GetComponent<Player>().PlayerTalk((!(startJob != "屠夫")) ? "干起了老本行" : "以备不时之需");
	}

	/// <summary>
	/// State index 1 gains 30 for the "屠夫" job and 0 for others; failure costs 5 for everyone.
	/// </summary>
	private void FinishGetAnimalMeat()
	{
		if (CanSuccess())
		{
			player.GetComponent<Player>().PlayerTalk((!(startJob != "屠夫")) ? "肉质不错" : "弄到肉了，虽然不太新鲜的样子");
			player.GetComponent<Player>().GetItem(209, nowEventObject.transform.position);
			player.GetComponent<Player>().ChangeState(1, (!(startJob != "屠夫")) ? 30 : 0);
			// If CanSuccess(0.6f) fails, the || goes on to a separate Random.value roll for the
			// "屠夫" job. That job therefore gets two chances at the extra item, while other jobs
			// get one.
			if (CanSuccess(0.6f) || (startJob == "屠夫" && UnityEngine.Random.value < 0.6f))
			{
				player.GetComponent<Player>().GetItem(209, nowEventObject.transform.position);
			}
		}
		else
		{
			player.GetComponent<Player>().PlayerTalk((!(startJob != "屠夫")) ? "我居然也会失手啊" : "连半片完整的肉都没有");
			player.GetComponent<Player>().ChangeState(1, -5f);
		}
	}

	private void GoOtherRoadNet()
	{
		StartDoingStuff("绕路", 4f, "FinishGoOtherRoadNet");
		player.GetComponent<Player>().PlayerTalk("还是绕路安全性高些");
	}

	/// <summary>
	/// Has no roll: it costs 40 on state indices 2 and 3, then hides noGoIcon and calls
	/// GoButtonClicked. This is the same exit the successful obstacle actions use.
	/// </summary>
	private void FinishGoOtherRoadNet()
	{
		player.GetComponent<Player>().PlayerTalk("多走了不少路啊，肚子又饿了");
		player.GetComponent<Player>().ChangeState(2, -40f);
		player.GetComponent<Player>().ChangeState(3, -40f);
		noGoIcon.SetActive(false);
		GoButtonClicked();
	}

	private void ManagePassNet()
	{
		StartDoingStuff("翻越", 2f, "FinishManagePassNet");
		player.GetComponent<Player>().PlayerTalk("就用我敏捷的身手翻越它吧！");
	}

	/// <summary>
	/// Success costs 5 on indices 2 and 3 and continues the route. Failure costs 10 on indices 0
	/// and 1 and leaves noGoIcon shown, so the player can choose again.
	/// </summary>
	private void FinishManagePassNet()
	{
		if (CanSuccess())
		{
			player.GetComponent<Player>().PlayerTalk("翻过来了！");
			player.GetComponent<Player>().ChangeState(2, -5f);
			player.GetComponent<Player>().ChangeState(3, -5f);
			noGoIcon.SetActive(false);
			GoButtonClicked();
		}
		else
		{
			player.GetComponent<Player>().PlayerTalk("好险！差点被扎成刺猬");
			player.GetComponent<Player>().ChangeState(0, -10f);
			player.GetComponent<Player>().ChangeState(1, -10f);
			// Random.Range(0, 3) returns 0, 1 or 2, so buff 18 is added on about one failure in
			// three.
			if (UnityEngine.Random.Range(0, 3) == 0)
			{
				player.GetComponent<Player>().AddBuff(18, 30f);
			}
		}
	}

	private void CutNet()
	{
		StartDoingStuff("剪断", 2f, "FinishCutNet");
		player.GetComponent<Player>().PlayerTalk("剪出一个口子应该不难");
	}

	/// <summary>
	/// Both outcomes cost 15 on state indices 2 and 3. Only success can grant item 415, through a
	/// CanSuccess(0.6f) roll, and only success reopens the route.
	/// </summary>
	private void FinishCutNet()
	{
		if (CanSuccess())
		{
			player.GetComponent<Player>().PlayerTalk("可以通行了");
			player.GetComponent<Player>().ChangeState(2, -15f);
			player.GetComponent<Player>().ChangeState(3, -15f);
			if (CanSuccess(0.6f))
			{
				player.GetComponent<Player>().GetItem(415, nowEventObject.transform.position);
			}
			noGoIcon.SetActive(false);
			GoButtonClicked();
		}
		else
		{
			player.GetComponent<Player>().PlayerTalk("好累，剪不动了");
			player.GetComponent<Player>().ChangeState(2, -15f);
			player.GetComponent<Player>().ChangeState(3, -15f);
			if (UnityEngine.Random.Range(0, 3) == 0)
			{
				player.GetComponent<Player>().AddBuff(18, 30f);
			}
		}
	}

	private void GoOtherRoadCactus()
	{
		StartDoingStuff("绕路", 4f, "FinishGoOtherRoadCactus");
		player.GetComponent<Player>().PlayerTalk("还是绕路安全性高些");
	}

	/// <summary>
	/// Same as FinishGoOtherRoadNet except that the cost is 30 instead of 40 on each of indices 2
	/// and 3.
	/// </summary>
	private void FinishGoOtherRoadCactus()
	{
		player.GetComponent<Player>().PlayerTalk("多走了不少路啊，肚子又饿了");
		player.GetComponent<Player>().ChangeState(2, -30f);
		player.GetComponent<Player>().ChangeState(3, -30f);
		noGoIcon.SetActive(false);
		GoButtonClicked();
	}

	private void ManagePassCactus()
	{
		StartDoingStuff("闯过", 2f, "FinishManagePassCactus");
		player.GetComponent<Player>().PlayerTalk("就用我敏捷的身手翻越它吧！");
	}

	/// <summary>
	/// Mirrors FinishManagePassNet exactly, including the one-in-three chance of buff 18 on
	/// failure.
	/// </summary>
	private void FinishManagePassCactus()
	{
		if (CanSuccess())
		{
			player.GetComponent<Player>().PlayerTalk("翻过来了！");
			player.GetComponent<Player>().ChangeState(2, -5f);
			player.GetComponent<Player>().ChangeState(3, -5f);
			noGoIcon.SetActive(false);
			GoButtonClicked();
		}
		else
		{
			player.GetComponent<Player>().PlayerTalk("好险！差点被扎成刺猬");
			player.GetComponent<Player>().ChangeState(0, -10f);
			player.GetComponent<Player>().ChangeState(1, -10f);
			if (UnityEngine.Random.Range(0, 3) == 0)
			{
				player.GetComponent<Player>().AddBuff(18, 30f);
			}
		}
	}

	private void CutCactus()
	{
		StartDoingStuff("劈砍", 3f, "FinishCutCactus");
		player.GetComponent<Player>().PlayerTalk("似乎可以清理出一条通路");
	}

	/// <summary>
	/// Like FinishCutNet, but it costs 10 per index and gives no item reward.
	/// </summary>
	private void FinishCutCactus()
	{
		if (CanSuccess())
		{
			player.GetComponent<Player>().PlayerTalk("修整出道路了");
			player.GetComponent<Player>().ChangeState(2, -10f);
			player.GetComponent<Player>().ChangeState(3, -10f);
			noGoIcon.SetActive(false);
			GoButtonClicked();
		}
		else
		{
			player.GetComponent<Player>().PlayerTalk("好累，砍不动了");
			player.GetComponent<Player>().ChangeState(2, -10f);
			player.GetComponent<Player>().ChangeState(3, -10f);
			if (UnityEngine.Random.Range(0, 3) == 0)
			{
				player.GetComponent<Player>().AddBuff(18, 30f);
			}
		}
	}

	private void FightNPC()
	{
		// isEnemy is set before StartFighting is called. IsNotGuest reuses this method.
		nowEventObject.GetComponent<NPC>().isEnemy = true;
		StartFighting(nowEventObject);
	}

	private void FightPolice()
	{
		nowEventObject.GetComponent<NPC>().isEnemy = true;
		StartFighting(nowEventObject);
		player.GetComponent<Player>().PlayerTalk("别挡路！");
		string[] outcries = new string[2]
		{
			"你这是袭警！",
			"混蛋，我早该知道。。"
		};
		// Random.Range with int bounds excludes the upper bound, so the index is 0 or 1 and any
		// outcry can be picked. Adding lines to the array needs no other change.
		NPCSpeak(outcries[UnityEngine.Random.Range(0, outcries.Length)]);
		// Attacking police raises infamy by 30, ten times the amount a successful theft in
		// FinishVillageSteal adds.
		infamy += 30f;
	}

	private void RefuseBadNPC()
	{
		nowEventObject.GetComponent<NPC>().isEnemy = true;
		StartFighting(nowEventObject);
		player.GetComponent<Player>().PlayerTalk("实在没有多余的东西了");
		// The NPC is made hostile and the fight is started before NPCTalkText[0] is rewritten and
		// TalkNPC is called.
		nowEventObject.GetComponent<NPC>().NPCTalkText[0] = "你说什么，这个毫无人性的禽兽，我要制裁你！！！";
		TalkNPC();
	}

	private void GiveBadNPC()
	{
		if (player.GetComponent<Player>().inventoryItem.Count > 0)
		{
			// Picks a random inventory entry and removes one unit of that entry's item ID through
			// LostItem.
			int itemID = player.GetComponent<Player>().inventoryItem[UnityEngine.Random.Range(0, player.GetComponent<Player>().inventoryItem.Count)].itemID;
			player.GetComponent<Player>().LostItem(itemID, 1);
			// The old array is kept before the field is replaced, then copied into a new array one
			// slot longer, with the given item at the end. For example, an NPC holding 3 IDs ends
			// up with 4, and the given ID sits at index 3.
			int[] oldItemIDs = (int[])nowEventObject.GetComponent<NPC>().inventoryItemID.Clone();
			nowEventObject.GetComponent<NPC>().inventoryItemID = new int[nowEventObject.GetComponent<NPC>().inventoryItemID.Length + 1];
			for (int i = 0; i < nowEventObject.GetComponent<NPC>().inventoryItemID.Length - 1; i++)
			{
				nowEventObject.GetComponent<NPC>().inventoryItemID[i] = oldItemIDs[i];
			}
			nowEventObject.GetComponent<NPC>().inventoryItemID[nowEventObject.GetComponent<NPC>().inventoryItemID.Length - 1] = itemID;
			nowEventObject.GetComponent<NPC>().NPCTalkText[0] = "就这么点？拿出同情心来啊！";
			TalkNPC();
			player.GetComponent<Player>().PlayerTalk("好吧好吧，收下这个吧");
		}
		else
		{
			player.GetComponent<Player>().PlayerTalk("我身上没东西可以给你了呀");
			nowEventObject.GetComponent<NPC>().NPCTalkText[0] = "别装了！没见过这么吝啬的人！";
			TalkNPC();
		}
		// Runs after either branch. When choice slot 2 has exactly one use left, it is rewired to
		// call RefuseBadNPC with the localized text, both times counters are set to -1, and
		// RefreshSpeMenu shows the changed menu.
		if (nowEventObject.GetComponent<EventPointData>().eventChoices[2].nowLeftTimes == 1)
		{
			nowEventObject.GetComponent<EventPointData>().eventChoices[2].choiceText = LTLocalization.GetText("拒绝");
			nowEventObject.GetComponent<EventPointData>().eventChoices[2].callSpeFuc = "RefuseBadNPC";
			nowEventObject.GetComponent<EventPointData>().eventChoices[2].leftTimes = -1;
			nowEventObject.GetComponent<EventPointData>().eventChoices[2].nowLeftTimes = -1;
			RefreshSpeMenu();
		}
	}

	private void ReporterInterview()
	{
		StartDoingStuff("接受采访", 2f, "FinishReporterInterview");
		player.GetComponent<Player>().PlayerTalk("我可以讲一下自己的经历");
	}

	private void FinishReporterInterview()
	{
		// Has no roll: the NPC always speaks this line, the player gets a random food or part item
		// with the arguments 5 and 35, and state index 1 drops by 30.
		nowEventObject.GetComponent<NPC>().NPCTalkText[0] = "感谢你的讲述，我们会把这些情形如实报道的！";
		NPCSpeak(nowEventObject.GetComponent<NPC>().NPCTalkText[0]);
		player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.foodType | TypeLimit.partType, 5, 35), nowEventObject.transform.position);
		player.GetComponent<Player>().ChangeState(1, -30f);
	}

	private void PoliceSearch()
	{
		StartDoingStuff("接受搜查", 1f, "FinishPoliceSearch");
		player.GetComponent<Player>().PlayerTalk("好吧");
	}

	private void FinishPoliceSearch()
	{
		// Random.Range with int bounds excludes the upper bound, so seizeCount is 0 to 3. A roll of 0, or
		// an empty inventory, means nothing is taken.
		int seizeCount = UnityEngine.Random.Range(0, 4);
		// isEnemy is cleared before the outcome is known, and both branches end by reopening the
		// route.
		nowEventObject.GetComponent<NPC>().isEnemy = false;
		if (seizeCount == 0 || player.GetComponent<Player>().inventoryItem.Count == 0)
		{
			nowEventObject.GetComponent<NPC>().NPCTalkText[0] = "没有发现违禁品。好的你可以走了";
			NPCSpeak(nowEventObject.GetComponent<NPC>().NPCTalkText[0]);
		}
		else
		{
			// Stops early if the inventory runs out, so fewer than seizeCount items may actually be
			// removed; the officer names the count removed.
			int i;
			for (i = 0; player.GetComponent<Player>().inventoryItem.Count > 0 && i < seizeCount; i++)
			{
				int itemID = player.GetComponent<Player>().inventoryItem[UnityEngine.Random.Range(0, player.GetComponent<Player>().inventoryItem.Count)].itemID;
				player.GetComponent<Player>().LostItem(itemID, 1);
			}
			nowEventObject.GetComponent<NPC>().NPCTalkText[0] = LTLocalization.GetText("发现并收缴了") + i + LTLocalization.GetText("件疑似违禁品。好的你可以走了");
			NPCSpeak(nowEventObject.GetComponent<NPC>().NPCTalkText[0], false);
		}
		noGoIcon.SetActive(false);
		GoButtonClicked();
	}

	private void PoliceConvince()
	{
		// A "退伍军人" start job only gets a spoken line. No timed action starts, so
		// FinishPoliceConvince never runs for that job.
		if (startJob != "退伍军人")
		{
			StartDoingStuff("说服", 2f, "FinishPoliceConvince");
			player.GetComponent<Player>().PlayerTalk("我只是普通民众而已");
		}
		else
		{
			player.GetComponent<Player>().PlayerTalk("真正的战士不应说出这种谎言");
		}
	}

	private void FinishPoliceConvince()
	{
		// Success clears isEnemy and reopens the route; failure leaves the route closed and costs
		// 5 on state index 1.
		if (CanSuccess())
		{
			nowEventObject.GetComponent<NPC>().isEnemy = false;
			nowEventObject.GetComponent<NPC>().NPCTalkText[0] = "好吧好吧，下不为例，快走吧！";
			NPCSpeak(nowEventObject.GetComponent<NPC>().NPCTalkText[0]);
			noGoIcon.SetActive(false);
			GoButtonClicked();
		}
		else
		{
			NPCSpeak("所有难民都必须经过搜查，这是命令！");
			player.GetComponent<Player>().ChangeState(1, -5f);
		}
	}

	private void GiveRobber()
	{
		// Needs no roll: whatever is taken, the method always clears isEnemy and reopens the
		// route.
		player.GetComponent<Player>().PlayerTalk("这些东西请您笑纳");
		int givenCount = 0;
		// Asks for 2 to 4 items, since the upper bound is exclusive. givenCount counts only what was
		// actually taken, so an empty inventory leaves givenCount at 0 and selects the mercy line below.
		for (int demandCount = UnityEngine.Random.Range(2, 5); player.GetComponent<Player>().inventoryItem.Count > 0 && givenCount < demandCount; givenCount++)
		{
			int itemID = player.GetComponent<Player>().inventoryItem[UnityEngine.Random.Range(0, player.GetComponent<Player>().inventoryItem.Count)].itemID;
			player.GetComponent<Player>().LostItem(itemID, 1);
		}
		// Any nonzero givenCount selects the satisfied line, even 1 item out of a demanded 4.
		if (givenCount != 0)
		{
			nowEventObject.GetComponent<NPC>().NPCTalkText[0] = "不错不错，本大爷很满意，快滚吧！";
		}
		else
		{
			nowEventObject.GetComponent<NPC>().NPCTalkText[0] = "看你可怜，饶你一条狗命吧！快滚。";
		}
		nowEventObject.GetComponent<NPC>().isEnemy = false;
		NPCSpeak(nowEventObject.GetComponent<NPC>().NPCTalkText[0]);
		noGoIcon.SetActive(false);
		GoButtonClicked();
	}

	private void BegRobber()
	{
		// As in PoliceConvince, the "退伍军人" job gets only a spoken line, with no timed action and
		// no sound.
		if (startJob != "退伍军人")
		{
			StartDoingStuff("求饶", 2f, "FinishBegRobber");
			player.GetComponent<Player>().PlayerTalk("求求你了");
			// Only the first NPCMeet entry is checked for null. When that check passes, a random
			// entry is played at the NPC's position; otherwise a default clip set is chosen by
			// isFemale.
			if (nowEventObject.GetComponent<NPC>().NPCMeet.Length > 0 && nowEventObject.GetComponent<NPC>().NPCMeet[0] != null)
			{
				AudioSource.PlayClipAtPoint(nowEventObject.GetComponent<NPC>().NPCMeet[UnityEngine.Random.Range(0, nowEventObject.GetComponent<NPC>().NPCMeet.Length)], nowEventObject.transform.position);
			}
			else if (nowEventObject.GetComponent<NPC>().isFemale)
			{
				AudioSource.PlayClipAtPoint(defaultFemaleMeetSound[UnityEngine.Random.Range(0, defaultFemaleMeetSound.Length)], nowEventObject.transform.position);
			}
			else
			{
				AudioSource.PlayClipAtPoint(defaultMaleMeetSound[UnityEngine.Random.Range(0, defaultMaleMeetSound.Length)], nowEventObject.transform.position);
			}
		}
		else
		{
			player.GetComponent<Player>().PlayerTalk("勇猛的战士不会选择这样的道路");
		}
	}

	private void FinishBegRobber()
	{
		// Same outcome shape as FinishPoliceConvince: success clears isEnemy and reopens the
		// route, failure costs 5 on state index 1.
		if (CanSuccess())
		{
			nowEventObject.GetComponent<NPC>().isEnemy = false;
			nowEventObject.GetComponent<NPC>().NPCTalkText[0] = "看你可怜，饶你一条狗命吧！快滚。";
			NPCSpeak(nowEventObject.GetComponent<NPC>().NPCTalkText[0]);
			noGoIcon.SetActive(false);
			GoButtonClicked();
		}
		else
		{
			NPCSpeak("少说废话！信不信一刀砍死你！");
			player.GetComponent<Player>().ChangeState(1, -5f);
		}
	}

	private void VillageRest()
	{
		StartDoingStuff("借宿", 2f, "FinishVillageRest");
		player.GetComponent<Player>().PlayerTalk("求求你了");
	}

	private void FinishVillageRest()
	{
		if (CanSuccess())
		{
			player.GetComponent<Player>().PlayerTalk("遇到好心人家啦！总算饱餐一顿");
			// Success restores 50 on state index 1 and 60 on indices 2 and 3.
			player.GetComponent<Player>().ChangeState(1, 50f);
			player.GetComponent<Player>().ChangeState(2, 60f);
			player.GetComponent<Player>().ChangeState(3, 60f);
			// Increments a persistent counter and treats a missing key as 0, so a stored 4 becomes
			// 5 and a first success stores 1.
			PlayerPrefs.SetInt("ach_LendSleepTime", (PlayerPrefs.HasKey("ach_LendSleepTime") ? PlayerPrefs.GetInt("ach_LendSleepTime") : 0) + 1);
		}
		else
		{
			player.GetComponent<Player>().PlayerTalk("外人似乎不受欢迎啊");
			player.GetComponent<Player>().ChangeState(1, -5f);
		}
	}

	private void VillageSteal()
	{
		StartDoingStuff("盗窃", 3f, "FinishVillageSteal");
		player.GetComponent<Player>().PlayerTalk("嘿嘿，帮你们做些慈善事业");
	}

	private void FinishVillageSteal()
	{
		if (CanSuccess())
		{
			player.GetComponent<Player>().PlayerTalk("似乎弄到好东西喽~");
			player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.weaponType | TypeLimit.foodType | TypeLimit.partType, 0, 40), nowEventObject.transform.position);
			// The bonus roll here is CanSuccess(0.8f), a higher threshold than the other searches
			// use.
			if (CanSuccess(0.8f))
			{
				player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.weaponType | TypeLimit.foodType | TypeLimit.partType, 0, 40), nowEventObject.transform.position);
			}
			player.GetComponent<Player>().ChangeState(1, -10f);
			// Uses the same persistent counter pattern as ach_LendSleepTime. Success also adds 3
			// infamy, while failure adds 1 and changes no state.
			PlayerPrefs.SetInt("ach_StealTime", (PlayerPrefs.HasKey("ach_StealTime") ? PlayerPrefs.GetInt("ach_StealTime") : 0) + 1);
			infamy += 3f;
		}
		else
		{
			player.GetComponent<Player>().PlayerTalk("转悠了半天，可惜没机会下手");
			infamy += 1f;
		}
	}

	private void IsGuest()
	{
		NPCSpeak("好！客人就应该吃肉，吃壮壮煮的肉！！！");
		player.GetComponent<Player>().PlayerTalk("谢。。谢谢");
		// Grants item 210 on every call; FinishTalkChef gives the choice that calls this method
		// leftTimes of 2.
		player.GetComponent<Player>().GetItem(210, nowEventObject.transform.position);
	}

	private void IsNotGuest()
	{
		NPCSpeak("不是“客人”就是“肉”！壮壮要切肉给爸爸吃！！！");
		player.GetComponent<Player>().PlayerTalk("什。。什么？");
		FightNPC();
	}

	private void FinishTalkChef()
	{
		// Replaces the whole choice list with three new entries, each created before its fields
		// are set. Slot 1 gets leftTimes and nowLeftTimes of 2, while slot 2 keeps EventChoice's
		// default counters. Each callSpeFuc string must match a method name such as IsGuest.
		nowEventObject.GetComponent<EventPointData>().eventChoices = new EventChoice[3];
		for (int i = 0; i < 3; i++)
		{
			nowEventObject.GetComponent<EventPointData>().eventChoices[i] = new EventChoice();
		}
		nowEventObject.GetComponent<EventPointData>().eventChoices[0].choiceText = LTLocalization.GetText("交谈");
		nowEventObject.GetComponent<EventPointData>().eventChoices[0].callSpeFuc = "TalkNPC";
		nowEventObject.GetComponent<EventPointData>().eventChoices[1].choiceText = LTLocalization.GetText("是");
		nowEventObject.GetComponent<EventPointData>().eventChoices[1].callSpeFuc = "IsGuest";
		nowEventObject.GetComponent<EventPointData>().eventChoices[1].leftTimes = 2;
		nowEventObject.GetComponent<EventPointData>().eventChoices[1].nowLeftTimes = 2;
		nowEventObject.GetComponent<EventPointData>().eventChoices[2].choiceText = LTLocalization.GetText("不是");
		nowEventObject.GetComponent<EventPointData>().eventChoices[2].callSpeFuc = "IsNotGuest";
		RefreshSpeMenu();
	}

	private void WrongAnswer()
	{
		// Only speaks and leaves the choice list unchanged, so the current question's answers stay
		// available.
		NPCSpeak("是吗？村里有智者也是这么说的，但似乎并不正确。");
	}

	/// <summary>
	/// Starts a quiz chain: each correct answer's callSpeFuc names the next question method, and
	/// each wrong answer calls WrongAnswer.
	/// </summary>
	private void TeacherQ1()
	{
		nowEventObject.GetComponent<NPC>().speTalk = false;
		nowEventObject.GetComponent<NPC>().NPCTalkText[0] = "那么第一个问题，世界的形状是什么样的？";
		// Unlike the later questions, this calls the NPCSpeak overload that takes the event object
		// itself, after the question has been stored in NPCTalkText[0].
		NPCSpeak(nowEventObject);
		nowEventObject.GetComponent<EventPointData>().eventChoices = new EventChoice[4];
		for (int i = 0; i < 4; i++)
		{
			nowEventObject.GetComponent<EventPointData>().eventChoices[i] = new EventChoice();
		}
		nowEventObject.GetComponent<EventPointData>().eventChoices[0].choiceText = LTLocalization.GetText("问题");
		nowEventObject.GetComponent<EventPointData>().eventChoices[0].callSpeFuc = "TalkNPC";
		nowEventObject.GetComponent<EventPointData>().eventChoices[1].choiceText = LTLocalization.GetText("方形");
		nowEventObject.GetComponent<EventPointData>().eventChoices[1].callSpeFuc = "WrongAnswer";
		nowEventObject.GetComponent<EventPointData>().eventChoices[2].choiceText = LTLocalization.GetText("球形");
		nowEventObject.GetComponent<EventPointData>().eventChoices[2].callSpeFuc = "TeacherQ2";
		nowEventObject.GetComponent<EventPointData>().eventChoices[3].choiceText = LTLocalization.GetText("三角形");
		nowEventObject.GetComponent<EventPointData>().eventChoices[3].callSpeFuc = "WrongAnswer";
		RefreshSpeMenu();
	}

	private void TeacherQ2()
	{
		nowEventObject.GetComponent<NPC>().speTalk = false;
		nowEventObject.GetComponent<NPC>().NPCTalkText[0] = "问题二，为什么东西会往下掉而不是往上飞？";
		// NPCTalkText[0] stores only the question, while the spoken line adds an acknowledgement
		// of the previous correct answer in front of it.
		NPCSpeak("有道理！问题二，为什么东西会往下掉而不是往上飞？");
		nowEventObject.GetComponent<EventPointData>().eventChoices = new EventChoice[4];
		for (int i = 0; i < 4; i++)
		{
			nowEventObject.GetComponent<EventPointData>().eventChoices[i] = new EventChoice();
		}
		nowEventObject.GetComponent<EventPointData>().eventChoices[0].choiceText = LTLocalization.GetText("问题");
		nowEventObject.GetComponent<EventPointData>().eventChoices[0].callSpeFuc = "TalkNPC";
		nowEventObject.GetComponent<EventPointData>().eventChoices[1].choiceText = LTLocalization.GetText("万有引力");
		// Here slot 1 holds the correct answer, whereas in TeacherQ1 it is slot 2.
		nowEventObject.GetComponent<EventPointData>().eventChoices[1].callSpeFuc = "TeacherQ3";
		nowEventObject.GetComponent<EventPointData>().eventChoices[2].choiceText = LTLocalization.GetText("大地之母");
		nowEventObject.GetComponent<EventPointData>().eventChoices[2].callSpeFuc = "WrongAnswer";
		nowEventObject.GetComponent<EventPointData>().eventChoices[3].choiceText = LTLocalization.GetText("真神威压");
		nowEventObject.GetComponent<EventPointData>().eventChoices[3].callSpeFuc = "WrongAnswer";
		RefreshSpeMenu();
	}

	private void TeacherQ3()
	{
		nowEventObject.GetComponent<NPC>().speTalk = false;
		nowEventObject.GetComponent<NPC>().NPCTalkText[0] = "问题三，这个世界上有多少地方气候宜人，绿树成荫？";
		NPCSpeak("原来如此！问题三，这个世界上有多少地方气候宜人，绿树成荫？");
		nowEventObject.GetComponent<EventPointData>().eventChoices = new EventChoice[4];
		for (int i = 0; i < 4; i++)
		{
			nowEventObject.GetComponent<EventPointData>().eventChoices[i] = new EventChoice();
		}
		nowEventObject.GetComponent<EventPointData>().eventChoices[0].choiceText = LTLocalization.GetText("问题");
		nowEventObject.GetComponent<EventPointData>().eventChoices[0].callSpeFuc = "TalkNPC";
		nowEventObject.GetComponent<EventPointData>().eventChoices[1].choiceText = LTLocalization.GetText("没有");
		nowEventObject.GetComponent<EventPointData>().eventChoices[1].callSpeFuc = "WrongAnswer";
		nowEventObject.GetComponent<EventPointData>().eventChoices[2].choiceText = LTLocalization.GetText("很少");
		nowEventObject.GetComponent<EventPointData>().eventChoices[2].callSpeFuc = "WrongAnswer";
		nowEventObject.GetComponent<EventPointData>().eventChoices[3].choiceText = LTLocalization.GetText("很多");
		// The correct answer is slot 3, whose callSpeFuc names TeacherQ4. As in the earlier
		// questions, RefreshSpeMenu must run after the list is rebuilt so the menu shows it.
		nowEventObject.GetComponent<EventPointData>().eventChoices[3].callSpeFuc = "TeacherQ4";
		RefreshSpeMenu();
	}
}
