/*
 * Handles the player's actions at world event objects: dice gambling, begging or robbing an NPC,
 * searching and dismantling buildings, using water sources, fishing, and harvesting trees, plus a
 * set of analytics logging calls. Most actions come in pairs. The first method calls
 * StartDoingStuff with a label, a duration and the name of the matching Finish method. That Finish
 * method then rolls CanSuccess to decide which items are granted or which player state values
 * change. All of them read the shared nowEventObject and player fields, so nowEventObject must
 * keep pointing at the event being acted on until the Finish method has run.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GameController : MonoBehaviour
{
    /// <summary>
    /// Resolves one dice round of the NPC gamble. The guards run in order and each one closes the
    /// gamble panel: no rounds left on the event's TradeRandom, an empty inventory, or the player
    /// no longer holding the staked item. The staked item's id is parsed from the name of
    /// NPCGambleItem, so that object's name must be an integer item id or int.Parse throws.
    /// </summary>
    public void GambleConfirmed()
    {
        if (nowEventObject.GetComponent<TradeRandom>().leftGambleTime <= 0)
        {
            NPCGambleUI.SetActive(false);
            NPCSpeak("很容易上瘾不是吗？可惜我觉得你应该继续赶路了。");
        }
        else if (player.GetComponent<Player>().inventoryItem.Count <= 0)
        {
            NPCGambleUI.SetActive(false);
            NPCSpeak("你已经一贫如洗了");
        }
        else if (!player.GetComponent<Player>().haveItem(int.Parse(NPCGambleItem.name)))
        {
            NPCGambleUI.SetActive(false);
            NPCSpeak("你没有作为赌注的物品了");
        }
        else
        {
            // Unity's integer Random.Range excludes its upper bound, so each die shows 1 to 6. The
            // roll value doubles as the sprite name shown on the die, and each tween is reset
            // before playing so it replays on every round.
            int playerRand = Random.Range(1, 7);
            NPCGambleUI.transform.FindChild("PlayerNum").GetComponent<UISprite>().spriteName = playerRand.ToString();
            NPCGambleUI.transform.FindChild("PlayerNum").GetComponent<TweenScale>().ResetToBeginning();
            NPCGambleUI.transform.FindChild("PlayerNum").GetComponent<TweenScale>().PlayForward();
            int NPCRand = Random.Range(1, 7);
            NPCGambleUI.transform.FindChild("NPCNum").GetComponent<UISprite>().spriteName = NPCRand.ToString();
            NPCGambleUI.transform.FindChild("NPCNum").GetComponent<TweenScale>().ResetToBeginning();
            NPCGambleUI.transform.FindChild("NPCNum").GetComponent<TweenScale>().PlayForward();

            // A round is used up by wins, losses and ties alike. For example, with leftGambleTime
            // at 2, two rounds of any outcome bring it to 0, and the next confirm hits the first
            // guard.
            nowEventObject.GetComponent<TradeRandom>().leftGambleTime--;

            // Player 5 against NPC 3 gains one staked item, 2 against 4 loses one, and equal rolls
            // only play a sound with no item change.
            if (playerRand > NPCRand)
            {
                player.GetComponent<Player>().GetItem(int.Parse(NPCGambleItem.name), NPCGambleItem.transform.position);
                NGUITools.PlaySound
                    (Resources.Load("Sound/buy") as AudioClip);
            }
            else if (playerRand < NPCRand)
            {
                player.GetComponent<Player>().LostItem(int.Parse(NPCGambleItem.name), 1);
                NGUITools.PlaySound
                    (Resources.Load("Sound/Fail") as AudioClip);
            }
            else
            {
                NGUITools.PlaySound
                    (Resources.Load("Sound/EndBell") as AudioClip);
            }
            RefreshGambleUI();
        }
    }

    /// <summary>
    /// Only hides the panel. leftGambleTime and the inventory are untouched, so a later gamble on
    /// the same event keeps the remaining rounds.
    /// </summary>
    public void GambleCanceled()
    {
        NPCGambleUI.SetActive(false);
    }

    /// <summary>
    /// Starts a 1.5 second begging action that ends in FinishBegNPC, and plays a greeting clip at
    /// the NPC's position.
    /// </summary>
    private void BegNPC()
    {
        StartDoingStuff("乞讨", 1.5f, "FinishBegNPC");
        player.GetComponent<Player>().PlayerTalk("求求你行行好吧");
        // The NPC's own NPCMeet clips are used only if the array is non-empty and its first entry
        // is set. Only that first entry is checked, yet any entry may be picked. Otherwise
        // isFemale chooses between the default female and male clip sets.
        if (nowEventObject.GetComponent<NPC>().NPCMeet.Length > 0 && nowEventObject.GetComponent<NPC>().NPCMeet[0] != null)
        {
            AudioSource.PlayClipAtPoint(nowEventObject.GetComponent<NPC>().NPCMeet[Random.Range(0, nowEventObject.GetComponent<NPC>().NPCMeet.Length)], nowEventObject.transform.position);
        }
        else if (nowEventObject.GetComponent<NPC>().isFemale)
        {
            AudioSource.PlayClipAtPoint(defaultFemaleMeetSound[Random.Range(0, defaultFemaleMeetSound.Length)], nowEventObject.transform.position);
        }
        else
        {
            AudioSource.PlayClipAtPoint(defaultMaleMeetSound[Random.Range(0, defaultMaleMeetSound.Length)], nowEventObject.transform.position);
        }
    }

    private void FinishBegNPC()
    {
        if (CanSuccess())
        {
            player.GetComponent<Player>().PlayerTalk("谢谢");
            // On success one random food-or-part item is given; the third GetRandomItemID argument
            // rises by 2 per nowWorld, e.g. 22 at world 0 and 28 at world 3.
            player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.foodType | TypeLimit.partType, 0, 22 + nowWorld * 2), nowEventObject.transform.position);
            // A second item comes on a CanSuccess(0.5f) roll, or, if that roll fails, on a 25
            // percent chance for a player whose startJob is 乞丐.
            if (CanSuccess(0.5f) || (startJob == "乞丐" && Random.value < 0.25f))
            {
                player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.foodType | TypeLimit.partType, 0, 22 + nowWorld * 2), nowEventObject.transform.position);
            }
            // State 1 changes by -5 on success and -15 on refusal; for the 乞丐 job these become 0
            // and -5.
            player.GetComponent<Player>().ChangeState(1, (startJob != "乞丐") ? (-5) : 0);
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("可恶，竟然不为所动");
            player.GetComponent<Player>().ChangeState(1, (startJob != "乞丐") ? (-15) : (-5));
        }
    }

    /// <summary>
    /// Turns the current NPC hostile, starts a fight with it, takes 50 from state 1 and adds 10
    /// infamy. It also counts the robbery in the ach_RobberTime PlayerPrefs key, which starts at 1
    /// when the key is absent.
    /// </summary>
    private void RobNPC()
    {
        nowEventObject.GetComponent<NPC>().isEnemy = true;

        StartFighting(nowEventObject);
        player.GetComponent<Player>().PlayerTalk("有什么财物都交出来吧");
        string[] NGT = new string[] { "可恶!", "救命啊！", "混蛋，我早该知道。。" };
        NPCSpeak(NGT[Random.Range(0, NGT.Length)]);
        player.GetComponent<Player>().ChangeState(1, -50);
        PlayerPrefs.SetInt("ach_RobberTime", (PlayerPrefs.HasKey("ach_RobberTime") ? (PlayerPrefs.GetInt("ach_RobberTime") + 1) : 1));
        infamy += 10;
        string[] NGT2 = new string[] { "有抢匪！", "你在干什么！", "天啊太疯狂了！" };
        // Nearby bystanders react to the robbery. The same filter runs over the direct children of
        // backGroundNow[0], backGroundNext[0] and roomController, so any change to who reacts must
        // be made in all three loops. foreach over a Transform visits only direct children, not
        // deeper descendants.
        foreach (Transform t in backGroundNow[0].transform)
        {
            // A bystander qualifies only if it has an NPC component, has neither speTalk nor
            // verySpeTalk, has hp above 0, and is not already an enemy, which also skips the
            // robbed NPC itself. It must also be active and not named 强盗, 打手 or 难民儿童.
            if (t.GetComponent<NPC>() != null && !t.GetComponent<NPC>().speTalk)
                if (!t.GetComponent<NPC>().verySpeTalk)
                    if (t.GetComponent<NPC>().hp > 0)
                        if (!t.GetComponent<NPC>().isEnemy)
                            if (t.gameObject.activeInHierarchy)
                                if (t.GetComponent<NPC>().NPCName != "强盗" && t.GetComponent<NPC>().NPCName != "打手" && t.GetComponent<NPC>().NPCName != "难民儿童")
                                {
                                    // Only horizontal distance counts. With the player at x 10, an
                                    // NPC at 12.5 (2.5 away) turns hostile, and one at 13 (3 away)
                                    // does not.
                                    if (Mathf.Abs(t.position.x - player.transform.position.x) < 2.9f)
                                    {
                                        t.GetComponent<NPC>().isEnemy = true;
                                        t.GetComponent<NPC>().NPCTalkText = NGT2;
                                        NPCSpeak(NGT2[Random.Range(0, NGT2.Length)], t.gameObject);
                                    }
                                }

        }
        foreach (Transform t in backGroundNext[0].transform)
        {
            if (t.GetComponent<NPC>() != null && !t.GetComponent<NPC>().speTalk)
                if (!t.GetComponent<NPC>().verySpeTalk)
                    if (t.GetComponent<NPC>().hp > 0)
                        if (!t.GetComponent<NPC>().isEnemy)
                            if (t.gameObject.activeInHierarchy)
                                if (t.GetComponent<NPC>().NPCName != "强盗" && t.GetComponent<NPC>().NPCName != "打手" && t.GetComponent<NPC>().NPCName != "难民儿童")
                                {
                                    if (Mathf.Abs(t.position.x - player.transform.position.x) < 2.9f)
                                    {
                                        t.GetComponent<NPC>().isEnemy = true;
                                        t.GetComponent<NPC>().NPCTalkText = NGT2;
                                        NPCSpeak(NGT2[Random.Range(0, NGT2.Length)], t.gameObject);
                                    }
                                }

        }
        foreach (Transform t in roomController.transform)
        {
            if (t.GetComponent<NPC>() != null && !t.GetComponent<NPC>().speTalk)
                if (!t.GetComponent<NPC>().verySpeTalk)
                    if (t.GetComponent<NPC>().hp > 0)
                        if (!t.GetComponent<NPC>().isEnemy)
                            if (t.gameObject.activeInHierarchy)
                                if (t.GetComponent<NPC>().NPCName != "强盗" && t.GetComponent<NPC>().NPCName != "打手" && t.GetComponent<NPC>().NPCName != "难民儿童")
                                {
                                    if (Mathf.Abs(t.position.x - player.transform.position.x) < 2.9f)
                                    {
                                        t.GetComponent<NPC>().isEnemy = true;
                                        t.GetComponent<NPC>().NPCTalkText = NGT2;
                                        NPCSpeak(NGT2[Random.Range(0, NGT2.Length)], t.gameObject);
                                    }
                                }

        }

    }

    /// <summary>
    /// Starts a 3 second dismantling action that ends in FinishTearDoor.
    /// </summary>
    private void TearDoor()
    {
        StartDoingStuff("拆取", 3f, "FinishTearDoor");
        player.GetComponent<Player>().PlayerTalk("看看能不能拆下些金属");
    }

    private void FinishTearDoor()
    {
        // Success always yields item 403, and a CanSuccess(0.5f) roll adds a second one. Failure
        // grants nothing and takes 5 from state 1.
        if (CanSuccess())
        {
            player.GetComponent<Player>().PlayerTalk("还算有所收获");
            player.GetComponent<Player>().GetItem(403, nowEventObject.transform.position);
            if (CanSuccess(0.5f))
            {
                player.GetComponent<Player>().GetItem(403, nowEventObject.transform.position);
            }
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("比想象中坚固许多啊");
            player.GetComponent<Player>().ChangeState(1, -5);
        }
    }

    private void SearchFactory()
    {
        StartDoingStuff("探索", 2f, "FinishSearchFactory");
        player.GetComponent<Player>().PlayerTalk("别人的垃圾可能是我的珍宝");
    }

    private void FinishSearchFactory()
    {
        // Success gives a weapon-or-part item with 0 and 31 as range arguments, a second item on
        // CanSuccess(0.6f), and 5 to state 1. Failure takes 3.
        if (CanSuccess())
        {
            player.GetComponent<Player>().PlayerTalk("还算有所收获");
            player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.weaponType | TypeLimit.partType, 0, 31), nowEventObject.transform.position);
            if (CanSuccess(0.6f))
            {
                player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.weaponType | TypeLimit.partType, 0, 31), nowEventObject.transform.position);
            }
            player.GetComponent<Player>().ChangeState(1, 5);
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("一无所获啊，可惜了");
            player.GetComponent<Player>().ChangeState(1, -3);
        }
    }

    private void TearFactory()
    {
        StartDoingStuff("拆取", 3f, "FinishTearFactory");
        player.GetComponent<Player>().PlayerTalk("反正他们也用不上了");
    }

    private void FinishTearFactory()
    {
        // Dismantling draws parts only, with 11 and 25 as range arguments, unlike the abandoned
        // house's 0 and 25. It gives no state bonus on success.
        if (CanSuccess())
        {
            player.GetComponent<Player>().PlayerTalk("拆下了些有用的材料");
            player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.partType, 11, 25), nowEventObject.transform.position);
            if (CanSuccess(0.6f))
            {
                player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.partType, 11, 25), nowEventObject.transform.position);
            }
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("比想象中坚固许多啊");
            player.GetComponent<Player>().ChangeState(1, -3);
        }
    }

    private void SearchAbandonHouse()
    {
        StartDoingStuff("探索", 2f, "FinishSearchAbandonHouse");
        player.GetComponent<Player>().PlayerTalk("别人的垃圾可能是我的珍宝");
    }

    private void FinishSearchAbandonHouse()
    {
        // Same shape as FinishSearchFactory, but the pool also includes food and the third
        // argument is 30.
        if (CanSuccess())
        {
            player.GetComponent<Player>().PlayerTalk("还算有所收获");
            player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.weaponType | TypeLimit.foodType | TypeLimit.partType, 0, 30), nowEventObject.transform.position);
            if (CanSuccess(0.6f))
            {
                player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.weaponType | TypeLimit.foodType | TypeLimit.partType, 0, 30), nowEventObject.transform.position);
            }
            player.GetComponent<Player>().ChangeState(1, 5);
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("一无所获啊，可惜了");
            player.GetComponent<Player>().ChangeState(1, -3);
        }
    }

    private void TearAbandonHouse()
    {
        // Dismantling here takes 2.5 seconds instead of the factory's 3.
        StartDoingStuff("拆取", 2.5f, "FinishTearAbandonHouse");
        player.GetComponent<Player>().PlayerTalk("反正他们也用不上了");
    }

    private void FinishTearAbandonHouse()
    {
        if (CanSuccess())
        {
            player.GetComponent<Player>().PlayerTalk("拆下了些有用的材料");
            player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.partType, 0, 25), nowEventObject.transform.position);
            if (CanSuccess(0.6f))
            {
                player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.partType, 0, 25), nowEventObject.transform.position);
            }
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("比想象中坚固许多啊");
            player.GetComponent<Player>().ChangeState(1, -3);
        }
    }

    /// <summary>
    /// Drinking needs no container, and its finish step has no CanSuccess roll.
    /// </summary>
    private void DrinkDirtyWater()
    {
        StartDoingStuff("痛饮", 2f, "FinishDrinkDirtyWater");
        player.GetComponent<Player>().PlayerTalk("没事没事，想想贝爷");
    }

    private void FinishDrinkDirtyWater()
    {
        player.GetComponent<Player>().PlayerTalk("感觉肠胃在疯狂搅动");
        // Always adds 25 to state 3 and takes 15 from state 1 unless startJob is 饲养员.
        // Random.Range(0, 2) returns 0 or 1, so buff 22 with value 20 is added half of the time.
        player.GetComponent<Player>().ChangeState(3, 25);
        player.GetComponent<Player>().ChangeState(1, (startJob != "饲养员") ? -15 : 0);
        if (Random.Range(0, 2) == 0)
            player.GetComponent<Player>().AddBuff(22, 20);
    }

    private void LoadDirtyWater()
    {
        // Filling needs one item 400 in the inventory. With it, a 2.5 second action ends in
        // FinishLoadDirtyWater, which consumes the item only on success.
        if (player.GetComponent<Player>().haveItem(400))
        {
            StartDoingStuff("灌水", 2.5f, "FinishLoadDirtyWater");
            player.GetComponent<Player>().PlayerTalk("以备不时之需");
            NGUITools.PlaySound
                (Resources.Load("Sound/loadwater") as AudioClip);
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("没有空水瓶了");
            // Without item 400 the action never starts, so the selected event choice gets one more
            // remaining use. The choice list comes from the little event selected by
            // nowLittleEvent when the event point has random little events; otherwise it comes
            // from the event point itself. In both cases it is indexed by eventNum.
            EventChoice[] eventChoices;
            if (nowEventObject.GetComponent<EventPointData>().maxRandomLittleEventNum > 0)
                eventChoices = littleEventData[nowEventObject.GetComponent<EventPointData>().littleEventList[nowLittleEvent]].eventChoices;
            else
                eventChoices = nowEventObject.GetComponent<EventPointData>().eventChoices;
            // Only choices with a positive leftTimes have their nowLeftTimes raised; choices with
            // leftTimes of 0 or less are left alone.
            if (eventChoices[eventNum].leftTimes > 0) eventChoices[eventNum].nowLeftTimes += 1;
        }
    }

    private void FinishLoadDirtyWater()
    {
        // On success one item 400 is traded for item 202 and the ach_LoadWaterTime counter rises.
        // On failure item 400 is kept.
        if (CanSuccess())
        {
            player.GetComponent<Player>().PlayerTalk("希望不会有喝它的一天");
            player.GetComponent<Player>().DiscardItem(400, 1);
            player.GetComponent<Player>().GetItem(202, nowEventObject.transform.position);
            PlayerPrefs.SetInt("ach_LoadWaterTime", (PlayerPrefs.HasKey("ach_LoadWaterTime") ? (PlayerPrefs.GetInt("ach_LoadWaterTime") + 1) : 1));
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("一不小心全撒了回去");
            player.GetComponent<Player>().ChangeState(1, -3);
        }
    }

    private void SearchDirtyWater()
    {
        // Dredging is the longest action in this set, at 4 seconds.
        StartDoingStuff("打捞", 4f, "FinishSearchDirtyWater");
        player.GetComponent<Player>().PlayerTalk("兴许有好东西");
    }

    private void FinishSearchDirtyWater()
    {
        if (CanSuccess())
        {
            player.GetComponent<Player>().PlayerTalk("捞出个脏兮兮的东西");
            // Any drawn id in badWater is redrawn until an id outside the list comes up, so a
            // dredged item is never one of these eleven ids.
            List<int> badWater = new List<int>() { 206, 207, 212, 215, 217, 218, 221, 227, 230, 250, 261 };
            int itemID = GetRandomItemID(TypeLimit.weaponType | TypeLimit.foodType | TypeLimit.partType, 0, 15);
            while (badWater.Contains(itemID))
                itemID = GetRandomItemID(TypeLimit.weaponType | TypeLimit.foodType | TypeLimit.partType, 0, 15);
            player.GetComponent<Player>().GetItem(itemID, nowEventObject.transform.position);
            // The optional second item, on CanSuccess(0.5f), follows the same redraw rule.
            if (CanSuccess(0.5f))
            {
                itemID = GetRandomItemID(TypeLimit.weaponType | TypeLimit.foodType | TypeLimit.partType, 0, 15);
                while (badWater.Contains(itemID))
                    itemID = GetRandomItemID(TypeLimit.weaponType | TypeLimit.foodType | TypeLimit.partType, 0, 15);
                player.GetComponent<Player>().GetItem(itemID, nowEventObject.transform.position);

            }
            // Even a successful haul costs 10 of state 1, while an empty one costs 15.
            player.GetComponent<Player>().ChangeState(1, -10);
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("这里面似乎只有垃圾");
            player.GetComponent<Player>().ChangeState(1, -15);
        }
    }

    private void DrinkWell()
    {
        StartDoingStuff("痛饮", 1f, "FinishDrinkWell");
        player.GetComponent<Player>().PlayerTalk("得花点力气");
    }

    private void FinishDrinkWell()
    {
        // The 10 taken from state 2 is paid before the roll, so a failed pump still costs it.
        // Success adds 40 to state 3.
        player.GetComponent<Player>().ChangeState(2, -10);
        if (CanSuccess())
        {
            player.GetComponent<Player>().PlayerTalk("有点甜");
            player.GetComponent<Player>().ChangeState(3, 40);
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("实在是按不动把手了，喝个水好难");
            player.GetComponent<Player>().ChangeState(1, -5);
        }
    }

    private void LoadWaterWell()
    {
        // Same item 400 gate and use-count return as LoadDirtyWater, but the action lasts 2
        // seconds and ends in FinishLoadWaterWell.
        if (player.GetComponent<Player>().haveItem(400))
        {
            StartDoingStuff("灌水", 2f, "FinishLoadWaterWell");
            player.GetComponent<Player>().PlayerTalk("以备不时之需");
            NGUITools.PlaySound
                (Resources.Load("Sound/loadwater") as AudioClip);
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("没有空水壶了");
            EventChoice[] eventChoices;
            if (nowEventObject.GetComponent<EventPointData>().maxRandomLittleEventNum > 0)
                eventChoices = littleEventData[nowEventObject.GetComponent<EventPointData>().littleEventList[nowLittleEvent]].eventChoices;
            else
                eventChoices = nowEventObject.GetComponent<EventPointData>().eventChoices;
            if (eventChoices[eventNum].leftTimes > 0) eventChoices[eventNum].nowLeftTimes += 1;
        }
    }

    private void FinishLoadWaterWell()
    {
        // Like FinishLoadWater, except it always takes 10 from state 2 first; success trades item
        // 400 for item 200.
        player.GetComponent<Player>().ChangeState(2, -10);
        if (CanSuccess())
        {
            player.GetComponent<Player>().PlayerTalk("灌了一壶水");
            player.GetComponent<Player>().DiscardItem(400, 1);
            player.GetComponent<Player>().GetItem(200, nowEventObject.transform.position);
            PlayerPrefs.SetInt("ach_LoadWaterTime", (PlayerPrefs.HasKey("ach_LoadWaterTime") ? (PlayerPrefs.GetInt("ach_LoadWaterTime") + 1) : 1));
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("实在是按不动把手了，喝个水好难");
            player.GetComponent<Player>().ChangeState(1, -5);
        }
    }

    private void DrinkGreenLand()
    {
        StartDoingStuff("痛饮", 1f, "FinishDrinkGreenLand");
        player.GetComponent<Player>().PlayerTalk("好清冽的水");
    }

    /// <summary>
    /// There is no roll here: drinking always adds 50 to state 3.
    /// </summary>
    private void FinishDrinkGreenLand()
    {
        player.GetComponent<Player>().PlayerTalk("有点甜");
        player.GetComponent<Player>().ChangeState(3, 50);
    }

    private void LoadWater()
    {
        // Same gate and use-count return as the other filling actions, ending in FinishLoadWater
        // after 2 seconds.
        if (player.GetComponent<Player>().haveItem(400))
        {
            StartDoingStuff("灌水", 2f, "FinishLoadWater");
            player.GetComponent<Player>().PlayerTalk("以备不时之需");
            NGUITools.PlaySound
                (Resources.Load("Sound/loadwater") as AudioClip);
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("没有空水壶了");
            EventChoice[] eventChoices;
            if (nowEventObject.GetComponent<EventPointData>().maxRandomLittleEventNum > 0)
                eventChoices = littleEventData[nowEventObject.GetComponent<EventPointData>().littleEventList[nowLittleEvent]].eventChoices;
            else
                eventChoices = nowEventObject.GetComponent<EventPointData>().eventChoices;
            if (eventChoices[eventNum].leftTimes > 0) eventChoices[eventNum].nowLeftTimes += 1;
        }
    }

    private void FinishLoadWater()
    {
        // One item 400 becomes item 200 on success. Failure takes 5 from state 1 and keeps item
        // 400.
        if (CanSuccess())
        {
            player.GetComponent<Player>().PlayerTalk("灌了一壶水");
            player.GetComponent<Player>().DiscardItem(400, 1);
            player.GetComponent<Player>().GetItem(200, nowEventObject.transform.position);
            PlayerPrefs.SetInt("ach_LoadWaterTime", (PlayerPrefs.HasKey("ach_LoadWaterTime") ? (PlayerPrefs.GetInt("ach_LoadWaterTime") + 1) : 1));
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("一不小心全撒了回去");
            player.GetComponent<Player>().ChangeState(1, -5);
        }
    }

    private void CatchFish()
    {
        StartDoingStuff("捕鱼", 2.5f, "FinishCatchFish");
        player.GetComponent<Player>().PlayerTalk("乖乖别动啊");
    }

    private void FinishCatchFish()
    {
        if (CanSuccess())
        {
            player.GetComponent<Player>().PlayerTalk("哈哈，捉到了！");
            // Integer Random.Range excludes 206, so each catch is item 204 or 205 with equal odds.
            // A second fish follows on CanSuccess(0.7f).
            player.GetComponent<Player>().GetItem(Random.Range(204, 206), nowEventObject.transform.position);
            if (CanSuccess(0.7f))
            {
                player.GetComponent<Player>().GetItem(Random.Range(204, 206), nowEventObject.transform.position);
            }
        }
        else
        {
            // A miss costs 10 of state 1, more than most failures in this set.
            player.GetComponent<Player>().PlayerTalk("可恶，就差一点");
            player.GetComponent<Player>().ChangeState(1, -10);
        }
    }
    private void EatAppleTree()
    {
        StartDoingStuff("啃苹果", 1f, "FinishEatAppleTree");
        player.GetComponent<Player>().PlayerTalk("虽然不太熟");
    }

    private void FinishEatAppleTree()
    {
        // There is no roll: eating always adds 40 to state 2, and no item is given.
        player.GetComponent<Player>().PlayerTalk("总算饱餐一顿");
        player.GetComponent<Player>().ChangeState(2, 40);
    }

    private void PickApple()
    {
        StartDoingStuff("摘苹果", 2f, "FinishPickApple");
        player.GetComponent<Player>().PlayerTalk("以备不时之需");
    }

    private void FinishPickApple()
    {
        // Success gives one item 201 with no chance of a second. A slip takes 5 from state 1.
        if (CanSuccess())
        {
            player.GetComponent<Player>().PlayerTalk("这个看上去不算太生");
            player.GetComponent<Player>().GetItem(201, nowEventObject.transform.position);
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("脚下一滑，差点没摔死");
            player.GetComponent<Player>().ChangeState(1, -5);
        }
    }

    private void CutTree()
    {
        StartDoingStuff("砍伐", 2.5f, "FinishCutTree");
        player.GetComponent<Player>().PlayerTalk("得砍点木材下来");
    }

    private void FinishCutTree()
    {
        // successNum drops on every attempt, before the roll, so it counts chops whether or not
        // wood is gained. Objects without an EventSpriteChanger skip this step.
        if (nowEventObject.GetComponent<EventSpriteChanger>() != null)
            nowEventObject.GetComponent<EventSpriteChanger>().successNum--;
        if (CanSuccess())
        {
            player.GetComponent<Player>().PlayerTalk("呼~好累，还好有所收获");
            player.GetComponent<Player>().GetItem(401, nowEventObject.transform.position);
            // A second item 401 needs a CanSuccess(0.3f) roll, the lowest bonus chance in this
            // set.
            if (CanSuccess(0.3f))
            {
                player.GetComponent<Player>().GetItem(401, nowEventObject.transform.position);
            }
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("乱砍一气，可惜只弄下来些木屑");
            player.GetComponent<Player>().ChangeState(1, -5);
        }
    }

    /// <summary>
    /// Sends nowWorld and the player level as two separate midLevel events, one LogEventWithData
    /// call per value, each converted to a string.
    /// </summary>
    public void GALog1()
    {
        PELTARO.AMDictionary dic = new PELTARO.AMDictionary();
        dic.Add("mapLv", nowWorld);
        dic.Add("playerLv", player.GetComponent<Player>().level);
        PELTARO.AnalyticsManager.instance.LogEventWithData("midLevel", "地图", nowWorld.ToString(), 0);
        PELTARO.AnalyticsManager.instance.LogEventWithData("midLevel", "玩家等级", player.GetComponent<Player>().level.ToString(), 0);
    }

    /// <summary>
    /// Logs a death as three death events carrying nowWorld, the map progress percent and
    /// deadReason.
    /// </summary>
    public void GALog2(string deadReason)
    {
        PELTARO.AMDictionary dic = new PELTARO.AMDictionary();
        dic.Add("mapLv", nowWorld);
        dic.Add("mapProgress", (int)(coveredDistance * 100f / totalDistance));
        dic.Add("deadReason", deadReason);
        PELTARO.AnalyticsManager.instance.LogEventWithData("death", "地图", nowWorld.ToString(), 0);
        // Progress is truncated to a whole percent. For example, 45 of 120 distance gives 37.5,
        // which is sent as "37".
        PELTARO.AnalyticsManager.instance.LogEventWithData("death", "进度", ((int)(coveredDistance * 100f / totalDistance)).ToString(), 0);
        PELTARO.AnalyticsManager.instance.LogEventWithData("death", "死亡原因", deadReason, 0);
    }

    /// <summary>
    /// GALog3, GALog4 and GALog5 send the same nowWorld, adType and level values, under the adShow,
    /// adRequest and adLoadFail event names respectively.
    /// </summary>
    public void GALog3()
    {
        PELTARO.AMDictionary dic = new PELTARO.AMDictionary();
        dic.Add("mapLv", nowWorld);
        dic.Add("adShowPlace", adType.ToString());
        dic.Add("playerLv", player.GetComponent<Player>().level);
        PELTARO.AnalyticsManager.instance.LogEventWithData("adShow", "地图", nowWorld.ToString(), 0);
        PELTARO.AnalyticsManager.instance.LogEventWithData("adShow", "广告类型", adType.ToString(), 0);
        PELTARO.AnalyticsManager.instance.LogEventWithData("adShow", "玩家等级", player.GetComponent<Player>().level.ToString(), 0);
    }

    public void GALog4()
    {
        PELTARO.AMDictionary dic = new PELTARO.AMDictionary();
        dic.Add("mapLv", nowWorld);
        dic.Add("adShowPlace", adType.ToString());
        dic.Add("playerLv", player.GetComponent<Player>().level);
        PELTARO.AnalyticsManager.instance.LogEventWithData("adRequest", "地图", nowWorld.ToString(), 0);
        PELTARO.AnalyticsManager.instance.LogEventWithData("adRequest", "广告类型", adType.ToString(), 0);
        PELTARO.AnalyticsManager.instance.LogEventWithData("adRequest", "玩家等级", player.GetComponent<Player>().level.ToString(), 0);
    }

    public void GALog5()
    {
        PELTARO.AMDictionary dic = new PELTARO.AMDictionary();
        dic.Add("mapLv", nowWorld);
        dic.Add("adShowPlace", adType.ToString());
        dic.Add("playerLv", player.GetComponent<Player>().level);
        PELTARO.AnalyticsManager.instance.LogEventWithData("adLoadFail", "地图", nowWorld.ToString(), 0);
        PELTARO.AnalyticsManager.instance.LogEventWithData("adLoadFail", "广告类型", adType.ToString(), 0);
        PELTARO.AnalyticsManager.instance.LogEventWithData("adLoadFail", "玩家等级", player.GetComponent<Player>().level.ToString(), 0);
    }

    /// <summary>
    /// Logs a new run with gameDifficulty, startJob and the farthestLv PlayerPrefs value. GetInt
    /// returns 0 when that key is absent.
    /// </summary>
    public void GALog6()
    {
        PELTARO.AMDictionary dic = new PELTARO.AMDictionary();
        dic.Add("gameMode", gameDifficulty);
        dic.Add("jobName", startJob);
        dic.Add("farthestLv", PlayerPrefs.GetInt("farthestLv"));
        PELTARO.AnalyticsManager.instance.LogEventWithData("newGame", "难度", gameDifficulty.ToString(), 0);
        PELTARO.AnalyticsManager.instance.LogEventWithData("newGame", "职业", startJob, 0);
        PELTARO.AnalyticsManager.instance.LogEventWithData("newGame", "最远地图", PlayerPrefs.GetInt("farthestLv").ToString(), 0);
    }

    /// <summary>
    /// toolType indexes the player's toolsLevel, so it must be a valid index. The level sent is
    /// whatever value is stored at the moment of the call.
    /// </summary>
    public void GALog7(int toolType)
    {
        PELTARO.AMDictionary dic = new PELTARO.AMDictionary();
        dic.Add("toolType", toolType);
        dic.Add("toolLv", player.GetComponent<Player>().toolsLevel[toolType]);
        dic.Add("mapLv", nowWorld);
        PELTARO.AnalyticsManager.instance.LogEventWithData("upgradTool", "工具种类", toolType.ToString(), 0);
        PELTARO.AnalyticsManager.instance.LogEventWithData("upgradTool", "工具等级", player.GetComponent<Player>().toolsLevel[toolType].ToString(), 0);
        PELTARO.AnalyticsManager.instance.LogEventWithData("upgradTool", "地图", nowWorld.ToString(), 0);
    }
}
