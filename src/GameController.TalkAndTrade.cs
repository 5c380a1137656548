/*
 * Runs NPC conversations, quizzes, box and arm-wrestling minigames, gifts to child NPCs, and the
 * trade and gamble panels for GameController. Nearly every method works on the shared
 * nowEventObject (the event point being used), on player, and on UI fields such as noGoIcon,
 * leaveButton and speButton. The quiz and reward steps swap nowEventObject's
 * EventPointData.eventChoices and then call RefreshSpeMenu. The minigames and talk queues link
 * back to methods in this file through name strings: callSpeFuc, winCallFuc/loseCallFuc and
 * callFuc. Every NPCSpeak overload ends in the three-argument version, which reuses or creates a
 * speech bubble.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Spine;

public partial class GameController : MonoBehaviour
{
    /// <summary>
    /// Fourth quiz step. It turns speTalk off so TalkNPC takes its plain random-line path, and it
    /// writes the question into NPCTalkText[0] so "TalkNPC" can show it again. It then rebuilds the
    /// menu as four choices: slot 0 repeats, slots 1 and 3 call WrongAnswer, and only slot 2 moves
    /// on to TeacherQ5.
    /// </summary>
    void TeacherQ4()
    {
        nowEventObject.GetComponent<NPC>().speTalk = false;
        nowEventObject.GetComponent<NPC>().NPCTalkText[0] = "问题四，传说有种器械只要一扭开关，就有源源不断的水流？";
        NPCSpeak("是吗？问题四，传说有种器械只要一扭开关，就有源源不断的水流？");
        // The whole choice array is replaced. The loop below creates each EventChoice before any
        // field on it is set.
        nowEventObject.GetComponent<EventPointData>().eventChoices = new EventChoice[4];
        for (int i = 0; i < 4; i++)
        {
            nowEventObject.GetComponent<EventPointData>().eventChoices[i] = new EventChoice();

        }
        nowEventObject.GetComponent<EventPointData>().eventChoices[0].choiceText = LTLocalization.GetText("问题");
        nowEventObject.GetComponent<EventPointData>().eventChoices[0].callSpeFuc = "TalkNPC";
        nowEventObject.GetComponent<EventPointData>().eventChoices[1].choiceText = LTLocalization.GetText("水井");
        nowEventObject.GetComponent<EventPointData>().eventChoices[1].callSpeFuc = "WrongAnswer";
        nowEventObject.GetComponent<EventPointData>().eventChoices[2].choiceText = LTLocalization.GetText("水龙头");
        nowEventObject.GetComponent<EventPointData>().eventChoices[2].callSpeFuc = "TeacherQ5";
        nowEventObject.GetComponent<EventPointData>().eventChoices[3].choiceText = LTLocalization.GetText("神之水壶");
        nowEventObject.GetComponent<EventPointData>().eventChoices[3].callSpeFuc = "WrongAnswer";
        // Called last, once all four choices have their text and callSpeFuc.
        RefreshSpeMenu();
    }
    /// <summary>
    /// Fifth quiz step, built the same way as TeacherQ4. Slot 2 is the only choice that leads on,
    /// here to TeacherFinish. Slots 1 and 3 call WrongAnswer.
    /// </summary>
    void TeacherQ5()
    {
        nowEventObject.GetComponent<NPC>().speTalk = false;
        nowEventObject.GetComponent<NPC>().NPCTalkText[0] = "问题五，传说有种甘甜，犹如仙霖的黑色饮料，外国人都爱喝？";
        NPCSpeak("真的？问题五，传说中有一种甘甜，如同仙霖的黑色饮料，外国人都爱喝？");
        nowEventObject.GetComponent<EventPointData>().eventChoices = new EventChoice[4];
        for (int i = 0; i < 4; i++)
        {
            nowEventObject.GetComponent<EventPointData>().eventChoices[i] = new EventChoice();

        }
        nowEventObject.GetComponent<EventPointData>().eventChoices[0].choiceText = LTLocalization.GetText("问题");
        nowEventObject.GetComponent<EventPointData>().eventChoices[0].callSpeFuc = "TalkNPC";
        nowEventObject.GetComponent<EventPointData>().eventChoices[1].choiceText = LTLocalization.GetText("污水");
        nowEventObject.GetComponent<EventPointData>().eventChoices[1].callSpeFuc = "WrongAnswer";
        nowEventObject.GetComponent<EventPointData>().eventChoices[2].choiceText = LTLocalization.GetText("可乐");
        nowEventObject.GetComponent<EventPointData>().eventChoices[2].callSpeFuc = "TeacherFinish";
        nowEventObject.GetComponent<EventPointData>().eventChoices[3].choiceText = LTLocalization.GetText("石油");
        nowEventObject.GetComponent<EventPointData>().eventChoices[3].callSpeFuc = "WrongAnswer";
        RefreshSpeMenu();
    }
    /// <summary>
    /// Gives the quiz reward through GetPostCard(-14). It then cuts the menu to two entries:
    /// talking, which now uses the farewell line stored in NPCTalkText[0], and giving, which calls
    /// GiveTeacher.
    /// </summary>
    void TeacherFinish()
    {
        GetPostCard(-14);
        NPCSpeak("是的没错！太感谢你了，请收下这个吧！");
        player.GetComponent<Player>().PlayerTalk("举手之劳而已");
        nowEventObject.GetComponent<NPC>().NPCTalkText[0] = "可惜你没法留下给孩子们解答更多，一路走好";
        nowEventObject.GetComponent<EventPointData>().eventChoices = new EventChoice[2];
        for (int i = 0; i < 2; i++)
        {
            nowEventObject.GetComponent<EventPointData>().eventChoices[i] = new EventChoice();

        }
        nowEventObject.GetComponent<EventPointData>().eventChoices[0].choiceText = LTLocalization.GetText("交谈");
        nowEventObject.GetComponent<EventPointData>().eventChoices[0].callSpeFuc = "TalkNPC";
        nowEventObject.GetComponent<EventPointData>().eventChoices[1].choiceText = LTLocalization.GetText("给予");
        nowEventObject.GetComponent<EventPointData>().eventChoices[1].callSpeFuc = "GiveTeacher";
        nowEventObject.GetComponent<EventPointData>().eventChoices[1].choiceDescribe = LTLocalization.GetText("需要 可乐");
        RefreshSpeMenu();
    }
    /// <summary>
    /// Nothing in the menu changes here. The exchange can therefore repeat for as long as the
    /// player has item 223.
    /// </summary>
    void GiveTeacher()
    {
        if (player.GetComponent<Player>().haveItem(223))
        {
            player.GetComponent<Player>().PlayerTalk("这罐饮料就是可乐");
            NPCSpeak("是吗？可以分给孩子们尝尝！请收下这个作为感谢");
            // Exactly one item 223 is taken. In return comes one random food item from
            // GetRandomItemID with bounds 30 and 40, dropped at the NPC's position.
            player.GetComponent<Player>().LostItem(223, 1);

            player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.foodType, 30, 40), nowEventObject.transform.position);
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("没有可乐了");
        }
    }
    /// <summary>
    /// Adds an arm-wrestling choice next to the NPC's current first choice.
    /// </summary>
    void FinishKingTalk()
    {
        // Both slots get fresh objects. Slot 0 is then pointed at the existing first choice, so
        // its talk entry carries over unchanged.
        EventChoice[] newEventChoices = new EventChoice[2];
        for (int i = 0; i < 2; i++)
        {
            newEventChoices[i] = new EventChoice();

        }
        newEventChoices[0] = nowEventObject.GetComponent<EventPointData>().eventChoices[0];
        newEventChoices[1].choiceText = LTLocalization.GetText("扳手腕");
        newEventChoices[1].callSpeFuc = "StartWrest";
        nowEventObject.GetComponent<EventPointData>().eventChoices = newEventChoices;
        RefreshSpeMenu();

        // The NPC leaves the special-talk path. Its ambient lines are rewritten, which assumes
        // NPCSelfSpeak has at least three slots.
        nowEventObject.GetComponent<NPC>().speTalk = false;
        nowEventObject.GetComponent<NPC>().NPCSelfSpeak[0] = "世上竟会有我这等强壮的男子";
        nowEventObject.GetComponent<NPC>().NPCSelfSpeak[1] = "晚上杠铃要再加20公斤";
        nowEventObject.GetComponent<NPC>().NPCSelfSpeak[2] = "最近蛋白粉不够喝了！";
        nowEventObject.GetComponent<NPC>().NPCSelfSpeakTime = 2;
    }
    /// <summary>
    /// The guard stops a second start while findBoxUI is already shown.
    /// </summary>
    void OpenLargeBox()
    {
        if (!findBoxUI.gameObject.activeInHierarchy)
        {
            findBoxUI.gameObject.SetActive(true);
            findBoxUI.GetComponent<TweenScale>().ResetToBeginning();
            findBoxUI.GetComponent<TweenScale>().PlayForward();
            // Win and lose outcomes are linked by method name to SuccessOpenLargebox and
            // FailOpenLargebox.
            findBoxUI.winCallFuc = "SuccessOpenLargebox";
            findBoxUI.loseCallFuc = "FailOpenLargebox";
            // The float overload of Random.Range picks a speed between 130 and 240, so the
            // difficulty differs from box to box.
            findBoxUI.pointSpeed = UnityEngine.Random.Range(130f, 240f);
            // Disables the first special button so the attempt cannot be started again while it
            // runs.
            speButton[0].GetComponent<UIButton>().isEnabled = false;
            noGoIcon.SetActive(true);
            // Indoors, the leave button is hidden and made unclickable unless noLeave is set. Both
            // result handlers undo this under the same condition.
            if (isIndoor && !noLeave)
            {
                leaveButton.GetComponent<Collider>().enabled = false;
                leaveButton.GetComponent<TweenScale>().PlayReverse();
            }
            player.GetComponent<Player>().PlayerTalk("看样子需要撬开三块脆弱的木板");
        }
    }

    /// <summary>
    /// Loot for winning the large-box minigame.
    /// </summary>
    void SuccessOpenLargebox()
    {
        NGUITools.PlaySound(Resources.Load("Sound/Success") as AudioClip);
        // The integer Random.Range excludes its maximum, so 2, 3 or 4 items are given.
        int num = UnityEngine.Random.Range(2, 5);
        for (int i = 0; i < num; i++)
        {
            // The upper bound grows with distance covered. For example, coveredDistance 1234 gives
            // 1234/100 = 12.34, truncated to 12, for a bound of 37.
            player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.weaponType | TypeLimit.foodType | TypeLimit.partType, 0, 25 + (int)(coveredDistance / 100)), nowEventObject.transform.position);

        }
        // Clears the no-go marker and brings back the leave button. speButton[0] is not re-enabled
        // here.
        noGoIcon.SetActive(false);
        if (isIndoor && !noLeave)
        {
            leaveButton.GetComponent<Collider>().enabled = true;
            leaveButton.GetComponent<TweenScale>().PlayForward();
        }
        player.GetComponent<Player>().PlayerTalk("好的！打开了");
    }
    /// <summary>
    /// Losing gives no loot and restores the same UI state as a win. Like the win path, it leaves
    /// speButton[0] disabled.
    /// </summary>
    void FailOpenLargebox()
    {
        NGUITools.PlaySound(Resources.Load("Sound/Fail") as AudioClip);
        noGoIcon.SetActive(false);
        if (isIndoor && !noLeave)
        {
            leaveButton.GetComponent<Collider>().enabled = true;
            leaveButton.GetComponent<TweenScale>().PlayForward();
        }
        player.GetComponent<Player>().PlayerTalk("失误失误");

    }

    /// <summary>
    /// Same minigame as OpenLargeBox, but the speed is fixed at 200 and the leave button is not
    /// touched.
    /// </summary>
    void OpenBigBox()
    {
        if (!findBoxUI.gameObject.activeInHierarchy)
        {
            findBoxUI.gameObject.SetActive(true);
            findBoxUI.GetComponent<TweenScale>().ResetToBeginning();
            findBoxUI.GetComponent<TweenScale>().PlayForward();
            findBoxUI.winCallFuc = "SuccessOpenBigbox";
            findBoxUI.loseCallFuc = "FailOpenBigbox";
            findBoxUI.pointSpeed = 200;
            speButton[0].GetComponent<UIButton>().isEnabled = false;
            noGoIcon.SetActive(true);
            player.GetComponent<Player>().PlayerTalk("看样子需要撬开三块脆弱的木板");
        }
    }


    /// <summary>
    /// A win gives GetPostCard(-11) and does not re-enable speButton[0].
    /// </summary>
    void SuccessOpenBigbox()
    {
        NGUITools.PlaySound(Resources.Load("Sound/Success") as AudioClip);
        GetPostCard(-11);
        noGoIcon.SetActive(false);
        player.GetComponent<Player>().PlayerTalk("好的！打开了");
    }
    void FailOpenBigbox()
    {

        NGUITools.PlaySound(Resources.Load("Sound/Fail") as AudioClip);
        // A retry is allowed only while the first choice's nowLeftTimes counter is above zero.
        // Otherwise the open button stays disabled.
        if (nowEventObject.GetComponent<EventPointData>().eventChoices[0].nowLeftTimes > 0)
        {
            speButton[0].GetComponent<UIButton>().isEnabled = true;
        }
        noGoIcon.SetActive(false);
        player.GetComponent<Player>().PlayerTalk("失误失误");
    }

    /// <summary>
    /// Starts arm wrestling. WrestUI is looked up each time through the GameUI object and its
    /// WrestUI child, using the older Transform.FindChild.
    /// </summary>
    void StartWrest()
    {
        WrestUI wrestUI = GameObject.Find("GameUI").transform.FindChild("WrestUI").GetComponent<WrestUI>();
        if (!wrestUI.gameObject.activeInHierarchy)
        {
            wrestUI.gameObject.SetActive(true);
            wrestUI.winCallFuc = "PlayerWinWrest";
            wrestUI.loseCallFuc = "KINGWinWrest";
            // NPC state is 0 during the match. Both result handlers set it back to -1.
            nowEventObject.GetComponent<NPC>().state = 0;
            // speButton[1] is the wrestle entry added by FinishKingTalk. It stays disabled until
            // the match ends.
            speButton[1].GetComponent<UIButton>().isEnabled = false;
            noGoIcon.SetActive(true);
            player.GetComponent<Player>().PlayerTalk("看来得拼命使劲才行");
        }

    }

    /// <summary>
    /// The player's win gives GetPostCard(-10), changes the NPC's talk line, and then hides the
    /// wrestle button. A rematch is not possible after a win.
    /// </summary>
    void PlayerWinWrest()
    {
        GetPostCard(-10);
        nowEventObject.GetComponent<NPC>().NPCTalkText[0] = "哈哈！居然能赢过我，佩服佩服！";
        player.GetComponent<Player>().PlayerTalk("感觉被放水了呀");
        NPCSpeak("居然能赢过我，佩服佩服！收下这个奖品吧！");
        speButton[1].GetComponent<UIButton>().isEnabled = true;
        speButton[1].SetActive(false);
        nowEventObject.GetComponent<NPC>().state = -1;
        noGoIcon.SetActive(false);
    }

    /// <summary>
    /// When the NPC wins, the wrestle button is enabled and left visible, so the player can try
    /// again.
    /// </summary>
    void KINGWinWrest()
    {
        nowEventObject.GetComponent<NPC>().NPCTalkText[0] = "哈哈！不要气馁，毕竟是在与神一样的男人争斗";
        player.GetComponent<Player>().PlayerTalk("可恶，力气不够了");
        NPCSpeak("哼哼，我赢啦！还要再试试不？");
        nowEventObject.GetComponent<NPC>().state = -1;
        speButton[1].GetComponent<UIButton>().isEnabled = true;
        noGoIcon.SetActive(false);
    }
    /// <summary>
    /// 开启下一场强制事件
    /// </summary>
    public void BigEventFinished()
    {
        // Counts finished big events and clears nowSpeEventCreated.
        bigEventHappened += 1;
        nowSpeEventCreated = false;
        // Outdoors, only saving is re-enabled. Indoors, the leave button is shown and made
        // clickable again if it was hidden or its collider was off, and noLeave is cleared.
        if (!isIndoor)
        {
            canSave = true;
        }
        else if (!leaveButton.activeInHierarchy || !leaveButton.GetComponent<Collider>().enabled)
        {
            leaveButton.SetActive(true);
            leaveButton.GetComponent<TweenScale>().PlayForward();
            leaveButton.GetComponent<Collider>().enabled = true;
            noLeave = false;
        }
    }

    /// <summary>
    /// 进行对话
    /// </summary>
    void SpeTalkGo()
    {
        if (nowEventObject.GetComponent<NPC>().NPCSpeTalks.Count > 0)
        {
            // An empty text skips speaking. The flag and callback on that entry still run.
            if (nowEventObject.GetComponent<NPC>().NPCSpeTalks[0].speTalkText != string.Empty)
            {
                if (nowEventObject.GetComponent<NPC>().NPCSpeTalks[0].isPlayerTalk)
                {
                    
                    player.GetComponent<Player>().PlayerTalk(nowEventObject.GetComponent<NPC>().NPCSpeTalks[0].speTalkText);
                }
                else
                {
                    
                    NPCSpeak(nowEventObject.GetComponent<NPC>().NPCSpeTalks[0].speTalkText);
                }
            }
            // The flag is cleared after use. Replaying the same entry therefore counts the big
            // event only once.
            if (nowEventObject.GetComponent<NPC>().NPCSpeTalks[0].addSpeEventNum)
            {
                BigEventFinished();
                nowEventObject.GetComponent<NPC>().NPCSpeTalks[0].addSpeEventNum = false;
            }
            if (nowEventObject.GetComponent<NPC>().NPCSpeTalks[0].callFuc != string.Empty)
            {
                // Unity's SendMessage calls a method with this name on this GameObject's
                // components. The string is then cleared, so the callback runs once.
                SendMessage(nowEventObject.GetComponent<NPC>().NPCSpeTalks[0].callFuc);
                nowEventObject.GetComponent<NPC>().NPCSpeTalks[0].callFuc = string.Empty;
            }
            // The head is removed only while more than one entry remains. For example, with three
            // entries, calls one and two remove the head, and call three ends the sequence. The
            // last entry stays in the list, so later calls repeat its text without side effects.
            if (nowEventObject.GetComponent<NPC>().NPCSpeTalks.Count > 1)
            {
                nowEventObject.GetComponent<NPC>().NPCSpeTalks.Remove(nowEventObject.GetComponent<NPC>().NPCSpeTalks[0]);
            }
            else if (nowEventObject.GetComponent<NPC>().NPCSpeTalks.Count == 1)
            {
                speTalkingContinuing = false;
                // The no-go marker is cleared at the end only if the NPC does not set
                // cantGoAfterSpeTalk.
                if (!nowEventObject.GetComponent<NPC>().cantGoAfterSpeTalk)
                { noGoIcon.SetActive(false); }
            }
        }
    }

    /// <summary>
    /// 对话框显示函数
    /// </summary>
    /// <param name="speakText">着重显示的文本</param>
    /// <param name="npcObject">对话框显示对象</param>
    public void NPCSpeak(string speakText, GameObject npcObject)
    {
        // Calls the three-argument version with translation turned on.
        NPCSpeak(speakText, npcObject, true);
    }
    /// <summary>
    /// 对话框显示函数
    /// </summary>
    /// <param name="speakText">着重显示的文本</param>
    /// <param name="npcObject">对话框显示对象</param>
    /// <param name="translate">是否对文本进行翻译</param>
    public void NPCSpeak(string speakText, GameObject npcObject, bool translate)
    {
        // Falls back to enemy when the target is null or has no NPC component. If enemy is also
        // null, nothing is shown.
        if (npcObject == null || npcObject.GetComponent<NPC>() == null)
        {
            if (enemy != null)
            { npcObject = enemy; }
            else
            { return; }
        }
        // Reuses the NPC's existing bubble. When that bubble object has been destroyed, Unity's ==
        // null is true for it, and the else branch makes a new one.
        if (npcObject.GetComponent<NPC>().NPCTalkUI != null)
        {

            npcObject.GetComponent<NPC>().NPCTalkUI.GetComponent<TalkTextFollowTarget>().followTarget = npcObject;
            npcObject.GetComponent<NPC>().NPCTalkUI.GetComponent<TalkTextFollowTarget>().talkText = translate ? LTLocalization.GetText(speakText) : speakText;
            // Resetting countTime to 0 and replaying the scale tween restarts the bubble's display
            // for the new text.
            npcObject.GetComponent<NPC>().NPCTalkUI.GetComponent<DestroyAfterTime>().countTime = 0;
            npcObject.GetComponent<NPC>().NPCTalkUI.GetComponent<TweenScale>().ResetToBeginning();
            npcObject.GetComponent<NPC>().NPCTalkUI.GetComponent<TweenScale>().PlayForward();
        }
        else
        {
            // A new bubble is created under forGroundPanel from the NPCTalkUI prefab and placed at
            // the target's position plus its offset.
            GameObject newNPCTalkUI = NGUITools.AddChild(forGroundPanel, NPCTalkUI);
            newNPCTalkUI.GetComponent<TalkTextFollowTarget>().followTarget = npcObject;
            newNPCTalkUI.GetComponent<TalkTextFollowTarget>().talkText = translate ? LTLocalization.GetText(speakText) : speakText;
            newNPCTalkUI.GetComponent<UISprite>().depth = NPCTalkUIDepth;
            // The label sits one depth above the bubble sprite, so the text draws on top of it.
            newNPCTalkUI.transform.FindChild("NPCTalkText").GetComponent<UILabel>().depth = NPCTalkUIDepth + 1;
            newNPCTalkUI.transform.position = newNPCTalkUI.GetComponent<TalkTextFollowTarget>().followTarget.transform.position + newNPCTalkUI.GetComponent<TalkTextFollowTarget>().offSet;
            // Each new bubble takes the next pair of depths. Once past 20 the counter wraps, for
            // example 19 goes to 21 and then resets to -1.
            NPCTalkUIDepth += 2;
            if (NPCTalkUIDepth > 20)
            {
                NPCTalkUIDepth = -1;
            }
            // The reference is stored on the NPC so that later calls reuse this bubble.
            npcObject.GetComponent<NPC>().NPCTalkUI = newNPCTalkUI;
        }
    }

    /// <summary>
    /// Targets nowEventObject, or enemy when there is no current event object. The caller chooses
    /// whether to translate.
    /// </summary>
    void NPCSpeak(string speakText, bool translate)
    {
        if (nowEventObject != null)
        {
            NPCSpeak(speakText, nowEventObject, translate);
        }
        else
        {
            NPCSpeak(speakText, enemy, translate);
        }
    }

    /// <summary>
    /// Same choice of target, with translation always on.
    /// </summary>
    void NPCSpeak(string speakText)
    {
        if (nowEventObject != null)
        {
            NPCSpeak(speakText, nowEventObject);
        }
        else
        {
            NPCSpeak(speakText, enemy);
        }
    }

    void NPCSpeak(GameObject npcObject)
    {
        // Picks any index from 0 to Length-1, because the integer Random.Range excludes its
        // maximum.
        NPCSpeak(npcObject.GetComponent<NPC>().NPCTalkText[UnityEngine.Random.Range(0, npcObject.GetComponent<NPC>().NPCTalkText.Length)], npcObject);
    }

    /// <summary>
    /// Food is any item ID strictly between 200 and 400 that is not in the blocked list. One ID is
    /// added per inventory entry, so an ID held in several entries is more likely to be picked.
    /// </summary>
    void GiveChildFood()
    {
        List<int> foodID = new List<int>();
        List<int> unablefoodID = new List<int> { 200, 202, 203, 208, 238, 239, 240, 263, 264, 275, 276 };
        for (int i = 0; i < player.GetComponent<Player>().inventoryItem.Count; i++)
        {
            if (player.GetComponent<Player>().inventoryItem[i].itemID < 400 && player.GetComponent<Player>().inventoryItem[i].itemID > 200
                && !unablefoodID.Contains(player.GetComponent<Player>().inventoryItem[i].itemID))
            {
                foodID.Add(player.GetComponent<Player>().inventoryItem[i].itemID);
            }
        }
        if (foodID.Count > 0)
        {
            int sampleFoodID = foodID[UnityEngine.Random.Range(0, foodID.Count)];
            // Exactly one unit of the chosen food is removed.
            player.GetComponent<Player>().LostItem(sampleFoodID, 1);
            string[] speakText = new string[] { "这是给我的吗？太棒了！", "谢谢你", "...不会有毒吧" };
            // The Spine "Happy" animation plays on track 1 only when that track is idle, so a
            // running animation is not restarted.
            if (nowEventObject.GetComponent<NPC>().skeletonAnimation.state.GetCurrent(1) == null)
            {
                nowEventObject.GetComponent<NPC>().skeletonAnimation.state.SetAnimation(1, "Happy", false);
            }

            NPCSpeak(speakText[UnityEngine.Random.Range(0, speakText.Length)]);
            // There is a 30% chance of a laugh at half volume, taken from the girl or boy clip set
            // according to isFemale.
            if (UnityEngine.Random.value <= 0.3f)
            {
                if (nowEventObject.GetComponent<NPC>().isFemale)
                {
                    NGUITools.PlaySound(GirlLaugh[UnityEngine.Random.Range(0, GirlLaugh.Length)], 0.5f);
                }
                else
                {
                    NGUITools.PlaySound(BoyLaugh[UnityEngine.Random.Range(0, BoyLaugh.Length)], 0.5f);
                }
            }
            // Each gift lowers infamy by 1.
            infamy -= 1;
            // foodDate is indexed by ID minus 200, so item 215 uses foodDate[15]. That entry's
            // value is passed to ChangeState(1, ...).
            player.GetComponent<Player>().ChangeState(1, foodDate[sampleFoodID - 200].value);

            // The chance of buff 15 (120 seconds) equals the food value as a percentage. For
            // example, a value of 45 gives a 45% chance.
            if (UnityEngine.Random.value < foodDate[sampleFoodID - 200].value / 100.0f)
            {
                player.GetComponent<Player>().AddBuff(15, 2 * 60);
            }
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("我没有食物了");
        }
    }

    /// <summary>
    /// Toys are items with ID above 400 whose partDate entry, indexed by ID minus 400, has isToy
    /// set. ID 400 itself is never included.
    /// </summary>
    void GiveChildToy()
    {
        List<int> toyID = new List<int>();
        for (int i = 0; i < player.GetComponent<Player>().inventoryItem.Count; i++)
        {
            if (player.GetComponent<Player>().inventoryItem[i].itemID > 400 && partDate[player.GetComponent<Player>().inventoryItem[i].itemID - 400].isToy)
            { toyID.Add(player.GetComponent<Player>().inventoryItem[i].itemID); }
        }
        if (toyID.Count > 0)
        {
            int sampleToyID = toyID[UnityEngine.Random.Range(0, toyID.Count)];
            player.GetComponent<Player>().LostItem(sampleToyID, 1);
            string[] speakText = new string[] { "这是给我的吗？太棒了！", "谢谢你", "...里面不会有炸弹吧" };
            if (nowEventObject.GetComponent<NPC>().skeletonAnimation.state.GetCurrent(1) == null)
            {
                nowEventObject.GetComponent<NPC>().skeletonAnimation.state.SetAnimation(1, "Happy", false);
            }
            NPCSpeak(speakText[UnityEngine.Random.Range(0, speakText.Length)]);
            if (UnityEngine.Random.value <= 0.3f)
            {
                if (nowEventObject.GetComponent<NPC>().isFemale)
                {
                    NGUITools.PlaySound(GirlLaugh[UnityEngine.Random.Range(0, GirlLaugh.Length)], 0.5f);
                }
                else
                {
                    NGUITools.PlaySound(BoyLaugh[UnityEngine.Random.Range(0, BoyLaugh.Length)], 0.5f);
                }
            }
            // Compared with food, a toy lowers infamy by 3 instead of 1 and always passes 10 to
            // ChangeState(1, ...). It gives a flat 20% chance of buff 16 for 120 seconds.
            infamy -= 3;
            player.GetComponent<Player>().ChangeState(1, 10);
            if (UnityEngine.Random.value < 0.2f)
            { player.GetComponent<Player>().AddBuff(16, 2 * 60); }
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("我没有玩具了");
        }
    }

    /// <summary>
    /// The speaker is the event object when it has an NPC component, and enemy otherwise.
    /// </summary>
    void TalkNPC()
    {
        GameObject speSpeakingObject;
        if (nowEventObject.GetComponent<NPC>() != null)
        {
            speSpeakingObject = nowEventObject;
        }
        else
        { speSpeakingObject = enemy; }
        if (!speSpeakingObject.GetComponent<NPC>().speTalk)
        {
            // NPCSpeak(string) targets nowEventObject. In the enemy case that object has no NPC,
            // so the three-argument overload falls back to enemy.
            NPCSpeak(speSpeakingObject.GetComponent<NPC>().NPCTalkText[UnityEngine.Random.Range(0, speSpeakingObject.GetComponent<NPC>().NPCTalkText.Length)]);
        }
        else
        {
            if (!speSpeakingObject.GetComponent<NPC>().verySpeTalk)
            {
                // Marks a scripted sequence as in progress and plays its first step.
                speTalkingContinuing = true;
                SpeTalkGo();
            }
            else
            {
                speTalkingContinuing = true;
                // Shows verySpeTalkUI and sets Time.timeScale to 0.01, which slows the game to one
                // hundredth of normal speed.
                verySpeTalkUI.SetActive(true);
                Time.timeScale = 0.01f;
            }
        }
    }

    /// <summary>
    /// Draws the trade panel for the recipe at nowShowRecipeID. The NPC must have at least one
    /// recipe, and the index must be in range.
    /// </summary>
    void RefreshTradeUI()
    {
        // Page dots appear only when there is more than one recipe.
        if (nowEventObject.GetComponent<TradeRandom>().tradeRecipes.Count == 1)
        {
            NPCTradeUI.transform.FindChild("Points").gameObject.SetActive(false);
        }
        else
        {
            NPCTradeUI.transform.FindChild("Points").gameObject.SetActive(true);
            // There are at most five dots, named "0" to "4". Dots beyond the recipe count are
            // hidden, and recipes past the fifth have no dot.
            for (int i = 0; i < 5; i++)
            {
                if (i < nowEventObject.GetComponent<TradeRandom>().tradeRecipes.Count)
                {
                    NPCTradeUI.transform.FindChild("Points").FindChild(i.ToString()).gameObject.SetActive(true);
                    if (i == nowEventObject.GetComponent<TradeRandom>().nowShowRecipeID)
                    {
                        NPCTradeUI.transform.FindChild("Points").FindChild(i.ToString()).GetComponent<UISprite>().spriteName = "选中";
                    }
                    else
                    {
                        NPCTradeUI.transform.FindChild("Points").FindChild(i.ToString()).GetComponent<UISprite>().spriteName = "没选中";
                    }
                }
                else
                {
                    NPCTradeUI.transform.FindChild("Points").FindChild(i.ToString()).gameObject.SetActive(false);
                }
            }
        }

        // The item IDs are written into the names of the two display objects, and the item amounts
        // into the two labels.
        playerTradeItem.name = nowEventObject.GetComponent<TradeRandom>().tradeRecipes[nowEventObject.GetComponent<TradeRandom>().nowShowRecipeID].playerItemID.ToString();
        npcTradeItem.name = nowEventObject.GetComponent<TradeRandom>().tradeRecipes[nowEventObject.GetComponent<TradeRandom>().nowShowRecipeID].NPCItemID.ToString();
        NPCTradeUI.transform.FindChild("playerItemNum").GetComponent<UILabel>().text = nowEventObject.GetComponent<TradeRandom>().tradeRecipes[nowEventObject.GetComponent<TradeRandom>().nowShowRecipeID].playerItemNum.ToString();
        NPCTradeUI.transform.FindChild("npcItemNum").GetComponent<UILabel>().text = nowEventObject.GetComponent<TradeRandom>().tradeRecipes[nowEventObject.GetComponent<TradeRandom>().nowShowRecipeID].NPCItemNum.ToString();
        // The value estimate appears only for this one starting job. "f1" formats it to one
        // decimal place, so 12.345 becomes "12.3".
        if (startJob == "销售员")
        {
            NPCTradeUI.transform.FindChild("TradeValue").gameObject.SetActive(true);
            NPCTradeUI.transform.FindChild("TradeValue").GetComponent<UILabel>().text = LTLocalization.GetText("估值") + ":" + nowEventObject.GetComponent<TradeRandom>().tradeRecipes[nowEventObject.GetComponent<TradeRandom>().nowShowRecipeID].tradeValue.ToString("f1");
        }
        else
        {
            NPCTradeUI.transform.FindChild("TradeValue").gameObject.SetActive(false);
        }
        // With a single recipe the +/- buttons are hidden, since paging has nothing to show.
        if (nowEventObject.GetComponent<TradeRandom>().tradeRecipes.Count == 1)
        {
            NPCTradeUI.transform.FindChild("+").gameObject.SetActive(false);
            NPCTradeUI.transform.FindChild("-").gameObject.SetActive(false);
        }
        else
        {
            NPCTradeUI.transform.FindChild("+").gameObject.SetActive(true);
            NPCTradeUI.transform.FindChild("-").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Toggles the trade panel. Opening it closes the gamble panel first. An NPC with no recipes
    /// only refuses.
    /// </summary>
    void TradeNPC()
    {
        if (nowEventObject.GetComponent<TradeRandom>().tradeRecipes.Count == 0)
        {
            NPCSpeak("我不想进行交易");
        }
        else
        {
            if (!NPCTradeUI.activeInHierarchy)
            {
                NPCTradeUI.SetActive(true);
                NPCGambleUI.SetActive(false);
                RefreshTradeUI();
            }
            else
            {
                NPCTradeUI.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Any button not named "+" steps backward.
    /// </summary>
    public void TradeChangeButtonClicked(GameObject tradeChangeButton)
    {
        if (tradeChangeButton.name == "+")
        {
            nowEventObject.GetComponent<TradeRandom>().nowShowRecipeID += 1;
        }
        else
        {
            nowEventObject.GetComponent<TradeRandom>().nowShowRecipeID -= 1;
        }
        // The index wraps around. With three recipes, "+" at index 2 gives 3, which wraps to 0.
        // "-" at index 0 gives -1, which wraps to 2.
        if (nowEventObject.GetComponent<TradeRandom>().nowShowRecipeID < 0)
        {
            nowEventObject.GetComponent<TradeRandom>().nowShowRecipeID = nowEventObject.GetComponent<TradeRandom>().tradeRecipes.Count - 1;
        }
        else if (nowEventObject.GetComponent<TradeRandom>().nowShowRecipeID >= nowEventObject.GetComponent<TradeRandom>().tradeRecipes.Count)
        {
            nowEventObject.GetComponent<TradeRandom>().nowShowRecipeID = 0;
        }
        RefreshTradeUI();
    }

    public void TradeConfirmed()
    {
        // The trade goes ahead only if the player holds at least playerItemNum of playerItemID.
        if (player.GetComponent<Player>().getItemNum(nowEventObject.GetComponent<TradeRandom>().tradeRecipes[nowEventObject.GetComponent<TradeRandom>().nowShowRecipeID].playerItemID)
            >= nowEventObject.GetComponent<TradeRandom>().tradeRecipes[nowEventObject.GetComponent<TradeRandom>().nowShowRecipeID].playerItemNum)
        {
            player.GetComponent<Player>().DiscardItem(nowEventObject.GetComponent<TradeRandom>().tradeRecipes[nowEventObject.GetComponent<TradeRandom>().nowShowRecipeID].playerItemID,
                nowEventObject.GetComponent<TradeRandom>().tradeRecipes[nowEventObject.GetComponent<TradeRandom>().nowShowRecipeID].playerItemNum);
            player.GetComponent<Player>().GetItem(nowEventObject.GetComponent<TradeRandom>().tradeRecipes[nowEventObject.GetComponent<TradeRandom>().nowShowRecipeID].NPCItemID,
                nowEventObject.GetComponent<TradeRandom>().tradeRecipes[nowEventObject.GetComponent<TradeRandom>().nowShowRecipeID].NPCItemNum,
                nowEventObject.transform.position);
            // Adds one to the saved ach_TradeTime counter, starting from 0 when the key does not
            // exist.
            PlayerPrefs.SetInt("ach_TradeTime", (PlayerPrefs.HasKey("ach_TradeTime") ? PlayerPrefs.GetInt("ach_TradeTime") : 0) + 1);
            // Each recipe can be traded once. It is removed after use, which is why the index goes
            // back to 0 or the panel closes when the list is empty.
            nowEventObject.GetComponent<TradeRandom>().tradeRecipes.Remove(nowEventObject.GetComponent<TradeRandom>().tradeRecipes[nowEventObject.GetComponent<TradeRandom>().nowShowRecipeID]);
            if (nowEventObject.GetComponent<TradeRandom>().tradeRecipes.Count > 0)
            {
                nowEventObject.GetComponent<TradeRandom>().nowShowRecipeID = 0;
                RefreshTradeUI();
            }
            else
            {
                NPCTradeUI.SetActive(false);
            }
        }
        else
        {
            player.GetComponent<Player>().PlayerTalk("没有足够的交易品呀");
        }
    }

    /// <summary>
    /// Hides the trade panel and changes nothing else.
    /// </summary>
    public void TradeCanceled()
    {
        NPCTradeUI.SetActive(false);
    }

    /// <summary>
    /// Toggles the gamble panel. It refuses to open when the inventory is empty or the NPC's
    /// leftGambleTime has run out. Otherwise RefreshGambleUI opens the panel.
    /// </summary>
    void GambleNPC()
    {
        if (!NPCGambleUI.activeInHierarchy)
        {
            if (player.GetComponent<Player>().inventoryItem.Count <= 0)
            {
                NPCGambleUI.SetActive(false);
                NPCSpeak("你已经一贫如洗了");
            }
            else if (nowEventObject.GetComponent<TradeRandom>().leftGambleTime <= 0)
            {
                NPCGambleUI.SetActive(false);
                NPCSpeak("很容易上瘾不是吗？可惜我觉得你应该继续赶路了。");
            }
            else
            {
                RefreshGambleUI();
            }
        }
        else
        {
            NPCGambleUI.SetActive(false);

        }
    }

    /// <summary>
    /// Shows the gamble panel and hides the trade panel. leftGambleTime is not changed here.
    /// </summary>
    void RefreshGambleUI()
    {
        NPCTradeUI.SetActive(false);
        NPCGambleUI.SetActive(true);
        // When there are no tries left or no items, the slot is named "NoItem" and its collider is
        // turned off so it cannot be clicked.
        if (nowEventObject.GetComponent<TradeRandom>().leftGambleTime <= 0 || player.GetComponent<Player>().inventoryItem.Count <= 0)
        {
            NPCGambleItem.name = "NoItem";
            NPCGambleItem.GetComponent<Collider>().enabled = false;

        }
        else
        {
            NPCGambleItem.GetComponent<Collider>().enabled = true;
            // A random inventory entry is chosen, and its itemID becomes the slot's name before
            // the scale tween replays.
            NPCGambleItem.name = player.GetComponent<Player>().inventoryItem[UnityEngine.Random.Range(0, player.GetComponent<Player>().inventoryItem.Count)].itemID.ToString();
            NPCGambleItem.GetComponent<TweenScale>().ResetToBeginning();
            NPCGambleItem.GetComponent<TweenScale>().PlayForward();
        }
        // The remaining tries are shown in parentheses, for example "(3)".
        NPCGambleUI.transform.FindChild("LeftTime").GetComponent<UILabel>().text = "(" + nowEventObject.GetComponent<TradeRandom>().leftGambleTime.ToString() + ")";
    }
}
