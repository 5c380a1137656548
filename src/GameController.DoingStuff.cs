/*
 * Runs timed player actions at map events and resolves their outcomes. An action method such as
 * StealHotel calls StartDoingStuff, which fills the DoingStuff panel with a label, a duration and
 * the name of a matching Finish method, and stops the player. The Finish method then rolls
 * CanSuccess, hands out items from GetRandomItemID or from fixed ID lists, and adjusts player
 * state, infamy and saved counters. Success chances come from CountSuccessRate, which reads the
 * choice entry picked by nowEventObject, nowLittleEvent and eventNum, so those fields must be set
 * before any roll. Item IDs share one integer space: 0–199 index weaponDate, 200–399 foodDate and
 * 400–599 partDate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class GameController : MonoBehaviour
{
    /// <summary>
    /// Resets timeScale to 1 before loading, because Time.timeScale is global and would otherwise
    /// carry a rest speed-up or a slow-down into the next scene. Any difficulty above 0 loads
    /// EndAnim; difficulty 0 goes straight to Menu.
    /// </summary>
    public void TotalGameEnd()
    {
        Time.timeScale = 1;
        if (gameDifficulty > 0)//难度大于一般难度才有CG
        {
            Application.LoadLevel("EndAnim");
        }
        else
        {
            Application.LoadLevel("Menu");
        }
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so waiting waitTime * timeScale makes the effect last
    /// waitTime real seconds: timeScale 0.2 and waitTime 1 waits 0.2 game seconds, about one real
    /// second. It then restores nowTimeScale rather than the scale that was active before, so
    /// StartRest's value of 10 survives a slow-down that ends during a rest.
    /// </summary>
    IEnumerator ChangeTimeScale(float timeScale, float waitTime)
    {
        Time.timeScale = timeScale;
        yield return new WaitForSeconds(waitTime * timeScale);
        Time.timeScale = nowTimeScale;
    }

    //0-199武器
    //200-399食品
    //400-599配件
    public int GetRandomItemID(TypeLimit typeLimit,int minValue,int maxValue)
    {
        // Collects every ID whose value lies in range and picks one uniformly, so a category with
        // more entries in range is more likely to be drawn. A minValue or maxValue of 0 or less
        // removes that bound. With coveredDistance 1500, SearchFurniture passes 10 and 45, so only
        // entries valued 10 to 45 qualify. An empty list returns 0, which is also the ID of
        // weaponDate[0].
        List<int> selectRandomItemList = new List<int>();
        if((typeLimit & TypeLimit.weaponType) == TypeLimit.weaponType)
        {
            for(int i = 0;i < weaponDate.Length;i++)
            {
                if(minValue <= 0 || weaponDate[i].value >= minValue)
                {
                    if(maxValue <= 0 || weaponDate[i].value <= maxValue)
                    {
                        selectRandomItemList.Add(i);
                    }
                }
            }
        }
        if((typeLimit & TypeLimit.foodType) == TypeLimit.foodType)
        {
            for(int i = 0;i < foodDate.Length;i++)
            {
                if(minValue <= 0 || foodDate[i].value >= minValue)
                {
                    if(maxValue <= 0 || foodDate[i].value <= maxValue)
                    {
                        // PlayerPrefs.GetString returns its default for a missing key. Food
                        // indices 77 through 83 are therefore offered only when NotAutumnVersion
                        // is stored as exactly "false"; any other stored value, or a missing key,
                        // skips them.
                        if(PlayerPrefs.GetString("NotAutumnVersion") == "false" || i < 77 || i > 83)
                        {
                            selectRandomItemList.Add(i + 200);
                        }
                    }
                }
            }
        }
        if((typeLimit & TypeLimit.partType) == TypeLimit.partType)
        {
            for(int i = 0;i < partDate.Length;i++)
            {
                if(minValue <= 0 || partDate[i].value >= minValue)
                {
                    if(maxValue <= 0 || partDate[i].value <= maxValue)
                    {
                        selectRandomItemList.Add(i + 400);
                    }
                }
            }
        }
        if(selectRandomItemList.Count > 0)
        {
            // The int overload of Random.Range excludes its upper bound, so every index from 0 to
            // Count - 1 can be drawn.
            return selectRandomItemList[UnityEngine.Random.Range(0, selectRandomItemList.Count())];
        }
        else
        {
            return 0;
        }
    }

    void FinishCraft()
    {
        // Reaches the CraftItemMenu through the fixed child path CraftObjs/CraftUI on every call.
        // If either object under itemMenu is renamed, FindChild returns null and this line throws.
        itemMenu.transform.FindChild("CraftObjs").FindChild("CraftUI").GetComponent<CraftItemMenu>().FinishCraft();
    }

    /// <summary>
    /// Maps the int value of an Attributes entry to a player stat: 1 gives str, 2 gives agl, and 3
    /// and 4 both give inte. Any other value gives 0, which leaves only baseChance in
    /// CountSuccessRate.
    /// </summary>
    int GetEffectAttriNum(int effectAttri)
    {
        switch(effectAttri)
        {
            case 1:
                return player.GetComponent<Player>().str;
            case 2:
                return player.GetComponent<Player>().agl;
            case 3:
            case 4:
                return player.GetComponent<Player>().inte;
            default:
                return 0;
        }
    }

    /// <summary>
    /// finishFuc is stored as a method name string. The Finish methods below are named only in
    /// these strings, so renaming one means changing the string in its starter too. This overload
    /// also names the item icon after craftItemID and shows it, and always plays the looping Work
    /// animation after PlayerStop.
    /// </summary>
    public void StartDoingStuff(string stuffName, float totalTime, string finishFuc, int craftItemID)
    {
        stuffUI.GetComponent<DoingStuff>().stuffName = stuffName;
        stuffUI.GetComponent<DoingStuff>().totalTime = totalTime;
        stuffUI.GetComponent<DoingStuff>().finishFuc = finishFuc;
        stuffUI.GetComponent<DoingStuff>().itemIcon.name = craftItemID.ToString();
        stuffUI.GetComponent<DoingStuff>().itemIcon.SetActive(true);
        stuffUI.SetActive(true);
        stuffUI.GetComponent<TweenAlpha>().PlayForward();
        PlayerStop();
        player.GetComponent<Player>().skeletonAnimation.state.SetAnimation(0, "Work", true);
    }

    /// <summary>
    /// Shortcut to the bool overload with the Work animation on and the item icon hidden.
    /// </summary>
    public void StartDoingStuff(string stuffName, float totalTime, string finishFuc)
    {
        StartDoingStuff(stuffName, totalTime, finishFuc, true);
    }
    
    /// <summary>
    /// Same set-up without an item: the icon is hidden. Passing workAnim false skips the Work
    /// animation, which is how StartRest uses it.
    /// </summary>
    public void StartDoingStuff(string stuffName, float totalTime, string finishFuc, bool workAnim)
    {
        stuffUI.GetComponent<DoingStuff>().stuffName = stuffName;
        stuffUI.GetComponent<DoingStuff>().totalTime = totalTime;
        stuffUI.GetComponent<DoingStuff>().finishFuc = finishFuc;
        stuffUI.GetComponent<DoingStuff>().itemIcon.SetActive(false);
        stuffUI.SetActive(true);
        stuffUI.GetComponent<TweenAlpha>().PlayForward();
        PlayerStop();
        if(workAnim)
        {
            player.GetComponent<Player>().skeletonAnimation.state.SetAnimation(0, "Work", true);
        }
    }

    /// <summary>
    /// Switches the player back to Idle only while hp is above 0, so a player at 0 hp keeps
    /// whatever animation is playing. It also clears callingChanceAD.
    /// </summary>
    public void StuffDone()
    {
        if (player.GetComponent<Player>().hp > 0)
            player.GetComponent<Player>().skeletonAnimation.state.SetAnimation(0, "Idle", true);
        if(callingChanceAD == true)
        {
            callingChanceAD = false;
        }
    }

    /// <summary>
    /// Resolves the active choice list the same way as CountSuccessRate. A point with random little
    /// events reads littleEventData through littleEventList[nowLittleEvent]; otherwise it uses the
    /// point's own eventChoices. Choices with nowLeftTimes of -1 give no experience.
    /// </summary>
    int StuffExp()
    {
        EventChoice[] newChoices;
        if (nowEventObject.GetComponent<EventPointData>().maxRandomLittleEventNum > 0)
        {
            newChoices = littleEventData[nowEventObject.GetComponent<EventPointData>().littleEventList[nowLittleEvent]].eventChoices;
        }
        else
        {
            newChoices = nowEventObject.GetComponent<EventPointData>().eventChoices;
        }
        if (newChoices[eventNum].nowLeftTimes != -1)
        {
            // Uses integer division, so harder choices and a lower effectRate pay more. baseChance
            // 30 with effectRate 2 gives 3 + 4 = 7. baseChance 90 with effectRate 8 gives -3 - 2,
            // which is raised to the floor of 1.
            return Mathf.Max(1, (60 - newChoices[eventNum].baseChance) / 10 + (6 - newChoices[eventNum].effectRate));//根据成功率和劳动技能判定经验值
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Both tweens are reset before PlayForward, so the fade and scale restart even when the
    /// previous message's tweens have finished or are still running.
    /// </summary>
    void ShowSuccessText(string textString)
    {
        successText.SetActive(true);
        successText.GetComponent<UILabel>().text = textString;
        successText.GetComponent<TweenAlpha>().ResetToBeginning();
        successText.GetComponent<TweenAlpha>().PlayForward();
        successText.GetComponent<TweenScale>().ResetToBeginning();
        successText.GetComponent<TweenScale>().PlayForward();
    }

    /// <summary>
    /// Silent roll used for bonus loot: the rate is scaled by rateFactor and experience is still
    /// granted on success. It plays no sound, shows no text and leaves failTimeCount alone. A 60
    /// percent rate with factor 0.4 succeeds on rolls 0 to 23, which is 24 percent.
    /// </summary>
    bool CanSuccess(float rateFactor)
    {
        if (UnityEngine.Random.Range(0, 100) < CountSuccessRate(eventNum) * rateFactor)
        {
            player.GetComponent<Player>().GetExp(StuffExp());
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Main roll with a losing-streak bonus of 1 percent per recorded failure, capped at 10
    /// failures and multiplied by 3 - gameDifficulty. At difficulty 1 after 5 failures the
    /// multiplier is 1 + 5 * 0.01 * 2 = 1.1, turning a rate of 50 into 55. At difficulty 3 the
    /// bonus is zero.
    /// </summary>
    bool CanSuccess()
    {
        if (UnityEngine.Random.Range(0, 100) < CountSuccessRate(eventNum) * (1 + Mathf.Min(10, failTimeCount) * 0.01f * (3 - gameDifficulty)))
        {
            player.GetComponent<Player>().GetExp(StuffExp());
            NGUITools.PlaySound(Resources.Load("Sound/Success") as AudioClip, 0.8f);
            ShowSuccessText(LTLocalization.GetText("成功"));
            // Success clears the streak and each failure below adds one, so the bonus only grows
            // across consecutive failed main rolls.
            failTimeCount = 0;
            if(startJob == "手工艺人" && Random.value < 0.1f)
            {
                player.GetComponent<Player>().AddBuff(24,20.0f); //好运亲睐
            }
            return true;
        }
        else
        {
            NGUITools.PlaySound(Resources.Load("Sound/Fail") as AudioClip, 0.7f);
            ShowSuccessText(LTLocalization.GetText("失败"));
            failTimeCount++;
            return false;
        }
    }

    /// <summary>
    /// Takes the choice at countEventNum from the active list and returns (baseChance + stat *
    /// effectRate) * (1 + workSuccessAddRate), clamped to 0..100. For example, baseChance 40, stat
    /// 5, effectRate 4 and workSuccessAddRate 0.1 give 60 * 1.1 = 66. A choice with no effect
    /// attribute returns 100, which every roll from 0 to 99 passes unless a factor below 1 is
    /// applied.
    /// </summary>
    float CountSuccessRate(int countEventNum)
    {
        EventChoice[] newChoices;
        if (nowEventObject.GetComponent<EventPointData>().maxRandomLittleEventNum > 0)
        {
            newChoices = littleEventData[nowEventObject.GetComponent<EventPointData>().littleEventList[nowLittleEvent]].eventChoices;
        }
        else
        {
            newChoices = nowEventObject.GetComponent<EventPointData>().eventChoices;
        }
        if (newChoices[countEventNum].effectAttri != Attributes.None)
        {
            return Mathf.Clamp((newChoices[countEventNum].baseChance + GetEffectAttriNum((int)newChoices[countEventNum].effectAttri) * newChoices[countEventNum].effectRate) * (1 + player.GetComponent<Player>().workSuccessAddRate), 0, 100);
        }
        else
        {
            return 100;
        }
    }

    /// <summary>
    /// Maps an ID back to its table and index using the same ranges as GetRandomItemID, then
    /// localizes the name. IDs outside 0..599 give an empty string.
    /// </summary>
    public string GetItemName(int itemID)
    {
        if(itemID >= 0 && itemID <= 199)
        {
            return LTLocalization.GetText(weaponDate[itemID].name);
        }
        else if(itemID >= 200 && itemID <= 399)
        {
            return LTLocalization.GetText(foodDate[itemID - 200].name);
        }
        else if(itemID >= 400 && itemID <= 599)
        {
            return LTLocalization.GetText(partDate[itemID - 400].name);
        }
        else
        {
            return "";
        }
    }

    public void FirstGreenLandFinished()
    {
        firstGreenLandFinished = true;
    }

    /// <summary>
    /// Toggles the SpeHand child of the first special button; SearchFirstSkull hides it once the
    /// search starts.
    /// </summary>
    public void ShowEventSpeHand()
    {
        speButton[0].transform.FindChild("SpeHand").gameObject.SetActive(true);
    }

    public void UnShowEventSpeHand()
    {
        speButton[0].transform.FindChild("SpeHand").gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets nowTimeScale as well as timeScale, so a ChangeTimeScale coroutine that ends mid-rest
    /// restores the 10x speed instead of normal speed.
    /// </summary>
    public void StartRest()
    {
        Time.timeScale = 10;
        nowTimeScale = 10;
        StartDoingStuff("休息", 30, "RestFinished", false);
    }

    void RestFinished()
    {
        Time.timeScale = 1;
        nowTimeScale = 1;
        // Random.Range with ints excludes the upper bound: at difficulty 0 state 0 gains 2, 3 or
        // 4, and at difficulty 2 it always gains 2.
        player.GetComponent<Player>().ChangeState(0, Random.Range(2, 5 - gameDifficulty));
    }

    void SearchFirstSkull()
    {
        // Uses the three-argument overload, so the Work animation plays and no item icon is shown.
        StartDoingStuff("翻找", 2.0f, "FinishSearchFirstSkull");
        player.GetComponent<Player>().PlayerTalk("也许能找到点东西让我多活几天");
        UnShowEventSpeHand();
    }

    void FinishSearchFirstSkull()
    {
        noGoIcon.SetActive(false);
        // Grants ID 0 and ID 400, the first entries of weaponDate and partDate, at the event's
        // position.
        player.GetComponent<Player>().GetItem(0,nowEventObject.transform.position);
        player.GetComponent<Player>().GetItem(400,nowEventObject.transform.position);
        player.GetComponent<Player>().PlayerTalk("只有一个空水壶和一把小刀?...好吧，总比赤手空拳来得强");
    }

    /// <summary>
    /// Rolls at once, with no timed action. The success text stores its line break as a backslash
    /// followed by n, and Replace turns that into a real newline for the label.
    /// </summary>
    void LookSkull()
    {
        if(CanSuccess())
        {
            speName.transform.FindChild("EventDescribe").GetComponent<UILabel>().text = LTLocalization.GetText("这具骷髅生前饱受苦难，似乎还遭到了食肉动物的撕咬\\n旁边留有一张字条").Replace("\\n", "\n");
        }
        else
        {
            speName.transform.FindChild("EventDescribe").GetComponent<UILabel>().text = LTLocalization.GetText("只是一具骷髅而已，沙漠中到处都是");
        }
    }

    void PersuadeChildsoldier()
    {
        // A player whose starting job is 退伍军人 is refused before any toy check.
        if (startJob != "退伍军人")
        {
            if (player.GetComponent<Player>().HaveToy())
            {
                // The toy is removed as soon as the action starts, so a failed
                // FinishPersuadeChildsoldier still costs it.
                StartDoingStuff("劝诱", 2.0f, "FinishPersuadeChildsoldier");
                player.GetComponent<Player>().PlayerTalk("神明也有睁一只眼闭一只眼的时候");
                player.GetComponent<Player>().LostToy();
                // Plays a random clip from the NPC's own NPCMeet when the first entry is set.
                // Otherwise it uses the default girl or boy clips, chosen by isFemale.
                if (nowEventObject.GetComponent<NPC>().NPCMeet.Length > 0 && nowEventObject.GetComponent<NPC>().NPCMeet[0] != null)
                {
                    AudioSource.PlayClipAtPoint(nowEventObject.GetComponent<NPC>().NPCMeet[Random.Range(0, nowEventObject.GetComponent<NPC>().NPCMeet.Length)], nowEventObject.transform.position);
                }
                else if (nowEventObject.GetComponent<NPC>().isFemale)
                {
                    AudioSource.PlayClipAtPoint(defaultGirlMeetSound[Random.Range(0, defaultGirlMeetSound.Length)], nowEventObject.transform.position);
                }
                else
                {
                    AudioSource.PlayClipAtPoint(defaultBoyMeetSound[Random.Range(0, defaultBoyMeetSound.Length)], nowEventObject.transform.position);
                }
            }
            else
            {
                player.GetComponent<Player>().PlayerTalk("没有玩具了");
                EventChoice[] newChoices;
                if (nowEventObject.GetComponent<EventPointData>().maxRandomLittleEventNum > 0)
                {
                    newChoices = littleEventData[nowEventObject.GetComponent<EventPointData>().littleEventList[nowLittleEvent]].eventChoices;
                }
                else
                {
                    newChoices = nowEventObject.GetComponent<EventPointData>().eventChoices;
                }
                // Without a toy the attempt gives back one use by incrementing nowLeftTimes, but
                // only for choices whose leftTimes is above 0.
                if (newChoices[eventNum].leftTimes > 0)
                {
                    newChoices[eventNum].nowLeftTimes++;
                }
            }
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("勇猛的战士不会选择这样的道路");
        }
    }

    /// <summary>
    /// Success makes the NPC non-hostile, replaces its first talk line, hides the no-go icon and
    /// moves on through GoButtonClicked. Failure costs 5 from state 1.
    /// </summary>
    void FinishPersuadeChildsoldier()
    {
        if(CanSuccess())
        {
            nowEventObject.GetComponent<NPC>().isEnemy = false;
            nowEventObject.GetComponent<NPC>().NPCTalkText[0] = "玩具？我想放过你这一次，教官不会知道吧。。";
            NPCSpeak(nowEventObject.GetComponent<NPC>().NPCTalkText[0]);
            noGoIcon.SetActive(false);
            GoButtonClicked();
        }
        else
        {
            NPCSpeak("玩具我可以收下，但真神的意志更加无法违背。");
            player.GetComponent<Player>().ChangeState(1, -5.0f);
        }
    }

    void GoThroughRebelTrap()
    {
        // Always passes: no roll is made, and the cost is a fixed 20 taken from state 0 in
        // FinishGoThroughRebelTrap.
        StartDoingStuff("硬闯", 2.0f, "FinishGoThroughRebelTrap");
        player.GetComponent<Player>().PlayerTalk("没办法了");
    }

    void FinishGoThroughRebelTrap()
    {
        player.GetComponent<Player>().PlayerTalk("好痛！但总算过来了");
        player.GetComponent<Player>().ChangeState(0, -20.0f);
        noGoIcon.SetActive(false);
        GoButtonClicked();
    }

    void SolveRebelTrap()
    {
        StartDoingStuff("破解", 2.0f, "FinishSolveRebelTrap");
        player.GetComponent<Player>().PlayerTalk("如果从薄弱处下手的话");
    }

    /// <summary>
    /// Both outcomes take 10 each from states 2 and 3. Only success swaps in the broken trap
    /// sprite, resizes it with MakePixelPerfect and opens the way.
    /// </summary>
    void FinishSolveRebelTrap()
    {
        if(CanSuccess())
        {
            nowEventObject.GetComponent<UISprite>().spriteName = "RebelTrapBroken";
            nowEventObject.GetComponent<UISprite>().MakePixelPerfect();
            player.GetComponent<Player>().PlayerTalk("轻松解决");
            player.GetComponent<Player>().ChangeState(2, -10.0f);
            player.GetComponent<Player>().ChangeState(3, -10.0f);
            noGoIcon.SetActive(false);
            GoButtonClicked();
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("似乎失败了啊");
            player.GetComponent<Player>().ChangeState(2, -10.0f);
            player.GetComponent<Player>().ChangeState(3, -10.0f);
            // Range(0, 3) yields 0, 1 or 2, so the buff follows one failure in three.
            if(Random.Range(0, 3) == 0)
            {
                player.GetComponent<Player>().AddBuff(18, 30.0f); //蓝色眩晕
            }
        }
    }

    void SearchSink()
    {
        StartDoingStuff("搜索", 1.0f, "FinishSearchSink");
        player.GetComponent<Player>().PlayerTalk("这里面还能有啥？");
    }

    /// <summary>
    /// Loot comes from a fixed list of IDs rather than from GetRandomItemID. The bonus roll at
    /// factor 0.4 goes through CanSuccess(float), so getting a second item also grants experience a
    /// second time.
    /// </summary>
    void FinishSearchSink()
    {
        if(CanSuccess())
        {
            player.GetComponent<Player>().PlayerTalk("意外之喜");
            int[] itemList = new int[] { 202, 203, 204, 208, 238, 239, 263, 402, 403, 404 };
            player.GetComponent<Player>().GetItem(itemList[Random.Range(0, itemList.Length)],nowEventObject.transform.position); //从废弃厨房的橱柜里随机获得x个物品。
            if(CanSuccess(0.4f))
            {
                player.GetComponent<Player>().GetItem(itemList[Random.Range(0, itemList.Length)], nowEventObject.transform.position);
            }
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("一无所获");
            player.GetComponent<Player>().ChangeState(1, -15.0f);
        }
    }

    void SearchFurniture()
    {
        StartDoingStuff("搜索", 1.0f, "FinishSearchFurniture");
        player.GetComponent<Player>().PlayerTalk("似乎藏着什么");
    }

    /// <summary>
    /// The item value band grows with coveredDistance: the minimum is distance / 150 and the
    /// maximum is 20 + distance / 60, both truncated. Below 150 distance the minimum is 0, which
    /// GetRandomItemID treats as no lower bound.
    /// </summary>
    void FinishSearchFurniture()
    {
        if (CanSuccess())
        {
            player.GetComponent<Player>().PlayerTalk("找到些东西");
            player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.weaponType | TypeLimit.foodType | TypeLimit.partType, (int)(coveredDistance / 150), 20 + (int)(coveredDistance / 60)), nowEventObject.transform.position);
            if (CanSuccess(0.4f))
            {
                player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.weaponType | TypeLimit.foodType | TypeLimit.partType, (int)(coveredDistance / 150), 20 + (int)(coveredDistance / 60)), nowEventObject.transform.position);
            }
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("一无所获");
            player.GetComponent<Player>().ChangeState(1, -15.0f);
        }
    }

    void WorkHotel()
    {
        StartDoingStuff("打杂", 2.0f, "FinishWorkHotel");
        player.GetComponent<Player>().PlayerTalk("也许可以找点差事做");
    }

    /// <summary>
    /// States 2 and 3 drop by 15 before the roll, so the work costs them whatever the outcome.
    /// Success pays two food or part items valued 5 to 30, plus a third at factor 0.6.
    /// </summary>
    void FinishWorkHotel()
    {
        player.GetComponent<Player>().ChangeState(2, -15.0f);
        player.GetComponent<Player>().ChangeState(3, -15.0f);
        if (CanSuccess())
        {
            player.GetComponent<Player>().PlayerTalk("干得不错，作为酬劳获得了一些补给");
            player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.foodType | TypeLimit.partType, 5, 30), nowEventObject.transform.position);
            player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.foodType | TypeLimit.partType, 5, 30), nowEventObject.transform.position);
            if (CanSuccess(0.6f))
            {
                player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.foodType | TypeLimit.partType, 5, 30), nowEventObject.transform.position);
            }
            player.GetComponent<Player>().ChangeState(1, -5.0f);
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("好像搞砸了呀。。看来我不适合这行");
            player.GetComponent<Player>().ChangeState(1, -10.0f);
        }
    }

    void StealHotel()
    {
        StartDoingStuff("偷窃", 2.0f, "FinishStealHotel");
        player.GetComponent<Player>().PlayerTalk("保安好像不太严密的样子");
    }

    void FinishStealHotel()
    {
        if (CanSuccess())
        {
            player.GetComponent<Player>().PlayerTalk("嘿嘿，得手了");
            player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.weaponType | TypeLimit.foodType | TypeLimit.partType, 5, 25), nowEventObject.transform.position);
            // CanSuccess(0.5f) runs first, and the job roll is evaluated only when it fails. A 窃贼
            // with a 30 percent bonus chance therefore gets 0.3 + 0.7 * 0.25 = 47.5 percent.
            if (CanSuccess(0.5f) || ((startJob == "窃贼") && Random.value < 0.25f)) // 劳动率：获得2倍物品
            {
                player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.weaponType | TypeLimit.foodType | TypeLimit.partType, 5, 25), nowEventObject.transform.position);
            }
            // A 窃贼 trades a smaller state 1 loss, 3 instead of 20, for more infamy, 5 instead of
            // 3. On failure the losses are 5 against 10, and the infamy 2 against 1.
            player.GetComponent<Player>().ChangeState(1, (startJob != "窃贼" ? -20 : -3));
            // Saved counter read and incremented in PlayerPrefs; a missing key counts from 0.
            PlayerPrefs.SetInt("ach_StealTime", (PlayerPrefs.HasKey("ach_StealTime") ? PlayerPrefs.GetInt("ach_StealTime") : 0) + 1);
            if (startJob != "窃贼")
            {
                infamy += 3;
            }
            else
            {
                infamy += 5;
            }
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("差点被发现，再找机会吧");
            player.GetComponent<Player>().ChangeState(1, (startJob != "窃贼" ? -10 : -5));
            if (startJob != "窃贼")
            {
                infamy += 1;
            }
            else
            {
                infamy += 2;
            }
        }
    }

    void RestHotel()
    {
        StartDoingStuff("借宿", 1.0f, "FinishRestHotel");
        player.GetComponent<Player>().PlayerTalk("请问，可以借个房间休息一下吗");
    }

    /// <summary>
    /// Success adds 50 to states 0 and 1, grants buff 24 for 120 and increments the saved
    /// ach_LendSleepTime counter. Failure costs 10 from state 1.
    /// </summary>
    void FinishRestHotel()
    {
        if (CanSuccess())
        {
            player.GetComponent<Player>().PlayerTalk("太感谢了!");
            player.GetComponent<Player>().ChangeState(0, 50);
            player.GetComponent<Player>().ChangeState(1, 50);
            player.GetComponent<Player>().AddBuff(24, 120); //好运亲睐
            PlayerPrefs.SetInt("ach_LendSleepTime", (PlayerPrefs.HasKey("ach_LendSleepTime") ? PlayerPrefs.GetInt("ach_LendSleepTime") : 0) + 1);
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("被拒绝了啊，虽然并不意外");
            player.GetComponent<Player>().ChangeState(1, -10.0f);
        }
    }

    void StealRestaurant()
    {
        StartDoingStuff("偷窃", 2.0f, "FinishStealRestaurant");
        player.GetComponent<Player>().PlayerTalk("装成顾客混进去好了");
    }

    /// <summary>
    /// Same pattern as FinishStealHotel, but with food only, valued 5 to 35, and ach_StealTime is
    /// left unchanged here.
    /// </summary>
    void FinishStealRestaurant()
    {
        if (CanSuccess())
        {
            player.GetComponent<Player>().PlayerTalk("嘿嘿，得手了");
            player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.foodType, 5, 35), nowEventObject.transform.position);
            if (CanSuccess(0.5f) || ((startJob == "窃贼") && Random.value < 0.25f)) // 劳动率：拿到的物品 "双倍偷窃"
            {
                player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.foodType, 5, 35), nowEventObject.transform.position);
            }
            player.GetComponent<Player>().ChangeState(1, (startJob != "窃贼" ? -20 : -3));
            if (startJob != "窃贼")
            {
                infamy += 3;
            }
            else
            {
                infamy += 5;
            }
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("差点被发现，再找机会吧");
            player.GetComponent<Player>().ChangeState(1, (startJob != "窃贼" ? -10 : -5));
            if (startJob != "窃贼")
            {
                infamy += 1;
            }
            else
            {
                infamy += 2;
            }
        }
    }

    void BegRestaurant()
    {
        StartDoingStuff("乞讨", 2.0f, "FinishBegRestaurant");
        player.GetComponent<Player>().PlayerTalk("有残羹剩菜吗?");
        // The male meet sound plays when begging starts, before any roll is made.
        NGUITools.PlaySound(defaultMaleMeetSound[Random.Range(0, defaultMaleMeetSound.Length)]);
    }

    /// <summary>
    /// A 乞丐 loses nothing from state 1 on success and 5 instead of 20 on failure. A 乞丐 also has a
    /// 25 percent fallback chance at a second food item.
    /// </summary>
    void FinishBegRestaurant()
    {
        if (CanSuccess())
        {
            player.GetComponent<Player>().PlayerTalk("遇到好心人了啊");
            player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.foodType, 5, 25), nowEventObject.transform.position);
            if (CanSuccess(0.5f) || ((startJob == "乞丐") && Random.value < 0.25f)) // 劳动率：拿到的物品 双倍
            {
                player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.foodType, 5, 25), nowEventObject.transform.position);
            }
            player.GetComponent<Player>().ChangeState(1, (startJob != "乞丐" ? -15 : 0));
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("哎，没人施以援手");
            player.GetComponent<Player>().ChangeState(1, (startJob != "乞丐" ? -20 : -5));
        }
    }

    void StealBar()
    {
        StartDoingStuff("偷窃", 2.0f, "FinishStealBar");
        player.GetComponent<Player>().PlayerTalk("装成顾客混进去好了");
    }

    void FinishStealBar()
    {
        if (CanSuccess())
        {
            player.GetComponent<Player>().PlayerTalk("嘿嘿，得手了");
            // This loot list is repeated in FinishBegBar. Each draw picks any entry with equal
            // chance, so both draws can give the same ID.
            int[] itemList = new int[] { 200, 202, 222, 223, 224, 231, 232, 233, 234, 235, 248, 249, 258, 259};
            player.GetComponent<Player>().GetItem(itemList[Random.Range(0, itemList.Length)],nowEventObject.transform.position);
            if (CanSuccess(0.5f) || ((startJob == "窃贼") && Random.value < 0.25f)) // 劳动率：拿到的物品 双倍
            {
                player.GetComponent<Player>().GetItem(itemList[Random.Range(0, itemList.Length)], nowEventObject.transform.position);
            }
            player.GetComponent<Player>().ChangeState(1, (startJob != "窃贼" ? -20 : -3));
            PlayerPrefs.SetInt("ach_StealTime", (PlayerPrefs.HasKey("ach_StealTime") ? PlayerPrefs.GetInt("ach_StealTime") : 0) + 1);
            if (startJob != "窃贼")
            {
                infamy += 3;
            }
            else
            {
                infamy += 5;
            }
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("差点被发现，再找机会吧");
            player.GetComponent<Player>().ChangeState(1, (startJob != "窃贼" ? -10 : -5));
            if (startJob != "窃贼")
            {
                infamy += 1;
            }
            else
            {
                infamy += 2;
            }
        }
    }

    void BegBar()
    {
        StartDoingStuff("乞讨", 2.0f, "FinishBegBar");
        player.GetComponent<Player>().PlayerTalk("有过期酒水吗?");
        NGUITools.PlaySound(defaultMaleMeetSound[Random.Range(0, defaultMaleMeetSound.Length)]);
    }

    void FinishBegBar()
    {
        if (CanSuccess())
        {
            player.GetComponent<Player>().PlayerTalk("遇到好心人了啊");
            int[] itemList = new int[] { 200, 202, 222, 223, 224, 231, 232, 233, 234, 235, 248, 249, 258, 259 };
            player.GetComponent<Player>().GetItem(itemList[Random.Range(0, itemList.Length)],nowEventObject.transform.position);
            if (CanSuccess(0.5f) || ((startJob == "乞丐") && Random.value < 0.25f)) // 劳动率：拿到的物品 双倍
            {
                player.GetComponent<Player>().GetItem(itemList[Random.Range(0, itemList.Length)], nowEventObject.transform.position);
            }
            player.GetComponent<Player>().ChangeState(1, (startJob != "乞丐" ? -15 : 0));
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("哎，没人施以援手");
            player.GetComponent<Player>().ChangeState(1, (startJob != "乞丐" ? -20 : -5));
        }
    }

    void StealDrug()
    {
        StartDoingStuff("偷窃", 2.0f, "FinishStealDrug");
        player.GetComponent<Player>().PlayerTalk("装成顾客混进去好了");
    }

    void FinishStealDrug()
    {
        if (CanSuccess())
        {
            player.GetComponent<Player>().PlayerTalk("嘿嘿，得手了");
            int[] itemList = new int[] { 203, 208, 238, 239 };
            // Random.value lies in 0..1, so item 240 replaces the list draw about 2 percent of the
            // time. The bonus draw below always uses the list and never gives 240.
            if (Random.value < 0.98)
            {
                player.GetComponent<Player>().GetItem(itemList[Random.Range(0, itemList.Length)],nowEventObject.transform.position);
            }
            else
            {
                player.GetComponent<Player>().GetItem(240,nowEventObject.transform.position);
            }
            // Factor 0.2 makes the second item rarer here than in the other thefts.
            if (CanSuccess(0.2f) || ((startJob == "窃贼") && Random.value < 0.25f)) // 劳动率：拿到的物品 双倍
            {
                player.GetComponent<Player>().GetItem(itemList[Random.Range(0, itemList.Length)], nowEventObject.transform.position);
            }
            player.GetComponent<Player>().ChangeState(1, (startJob != "窃贼" ? -20 : -3));
            PlayerPrefs.SetInt("ach_StealTime", (PlayerPrefs.HasKey("ach_StealTime") ? PlayerPrefs.GetInt("ach_StealTime") : 0) + 1);
            if (startJob != "窃贼")
            {
                infamy += 3;
            }
            else
            {
                infamy += 5;
            }
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("差点被发现，再找机会吧");
            player.GetComponent<Player>().ChangeState(1, (startJob != "窃贼" ? -10 : -5));
            if (startJob != "窃贼")
            {
                infamy += 1;
            }
            else
            {
                infamy += 2;
            }
        }
    }

    void BegDrug()
    {
        StartDoingStuff("乞讨", 2.0f, "FinishBegDrug");
        player.GetComponent<Player>().PlayerTalk("有多余药品吗?");
        NGUITools.PlaySound(defaultMaleMeetSound[Random.Range(0, defaultMaleMeetSound.Length)]);
    }

    /// <summary>
    /// Uses the same loot rules as FinishStealDrug with the 乞丐 penalties of FinishBegRestaurant.
    /// </summary>
    void FinishBegDrug()
    {
        if (CanSuccess())
        {
            player.GetComponent<Player>().PlayerTalk("遇到好心人了啊");
            int[] itemList = new int[] { 203, 208, 238, 239};
            if (Random.value < 0.98)
            {
                player.GetComponent<Player>().GetItem(itemList[Random.Range(0, itemList.Length)], nowEventObject.transform.position);
            }
            else
            {
                player.GetComponent<Player>().GetItem(240,nowEventObject.transform.position);
            }
            if (CanSuccess(0.2f) || ((startJob == "乞丐") && Random.value < 0.25f)) // 劳动率：拿到的物品 双倍
            {
                player.GetComponent<Player>().GetItem(itemList[Random.Range(0, itemList.Length)], nowEventObject.transform.position);
            }
            player.GetComponent<Player>().ChangeState(1, (startJob != "乞丐" ? -15 : 0));
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("哎，没人施以援手");
            player.GetComponent<Player>().ChangeState(1, (startJob != "乞丐" ? -20 : -5));
        }
    }

    void WorkStall()
    {
        StartDoingStuff("打杂", 2.0f, "FinishWorkStall");
        player.GetComponent<Player>().PlayerTalk("也许可以找点差事做");
    }

    /// <summary>
    /// Same as FinishWorkHotel, except that failure costs 20 from state 1 instead of 10.
    /// </summary>
    void FinishWorkStall()
    {
        player.GetComponent<Player>().ChangeState(2, -15.0f);
        player.GetComponent<Player>().ChangeState(3, -15.0f);
        if (CanSuccess())
        {
            player.GetComponent<Player>().PlayerTalk("干得不错，作为酬劳获得了一些补给");
            player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.foodType | TypeLimit.partType, 5, 30), nowEventObject.transform.position);
            player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.foodType | TypeLimit.partType, 5, 30), nowEventObject.transform.position);
            if (CanSuccess(0.6f))
            {
                player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.foodType | TypeLimit.partType, 5, 30), nowEventObject.transform.position);
            }
            player.GetComponent<Player>().ChangeState(1, -5.0f);
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("好像搞砸了呀。。看来我不适合这行");
            player.GetComponent<Player>().ChangeState(1, -20.0f);
        }
    }

    void StealStall()
    {
        StartDoingStuff("偷窃", 2.0f, "FinishStealStall");
        player.GetComponent<Player>().PlayerTalk("装成顾客混进去好了");
    }

    /// <summary>
    /// Draws from a fixed stall list and applies the same theft rules as FinishStealHotel,
    /// including the ach_StealTime counter.
    /// </summary>
    void FinishStealStall()
    {
        if (CanSuccess())
        {
            player.GetComponent<Player>().PlayerTalk("嘿嘿，得手了");
            int[] itemList = new int[] { 201, 203, 204, 205, 209, 211, 214, 216, 218, 219, 220, 228, 229};
            player.GetComponent<Player>().GetItem(itemList[Random.Range(0, itemList.Length)],nowEventObject.transform.position);
            if (CanSuccess(0.5f) || ((startJob == "窃贼") && Random.value < 0.25f)) // 劳动率：拿到的物品 双倍
            {
                player.GetComponent<Player>().GetItem(itemList[Random.Range(0, itemList.Length)], nowEventObject.transform.position);
            }
            player.GetComponent<Player>().ChangeState(1, (startJob != "窃贼" ? -20 : -3));
            PlayerPrefs.SetInt("ach_StealTime", (PlayerPrefs.HasKey("ach_StealTime") ? PlayerPrefs.GetInt("ach_StealTime") : 0) + 1);
            if (startJob != "窃贼")
            {
                infamy += 3;
            }
            else
            {
                infamy += 5;
            }
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("差点被发现，再找机会吧");
            player.GetComponent<Player>().ChangeState(1, (startJob != "窃贼" ? -10 : -5));
            if (startJob != "窃贼")
            {
                infamy += 1;
            }
            else
            {
                infamy += 2;
            }
        }
    }

    /// <summary>
    /// Starts a two-second begging action that FinishBegStall completes, with the same opening
    /// sound as the other begging actions.
    /// </summary>
    void BegStall()
    {
        StartDoingStuff("乞讨", 2.0f, "FinishBegStall");
        player.GetComponent<Player>().PlayerTalk("有多余食材吗?");
        NGUITools.PlaySound(defaultMaleMeetSound[Random.Range(0, defaultMaleMeetSound.Length)]);
    }
}
