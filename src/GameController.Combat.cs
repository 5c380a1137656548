/*
 * Runs melee combat between the player and the current `enemy`, and handles the inventory popup
 * buttons, level-up popups, world changes and hit effects. Each exchange of blows goes in two
 * steps. `NPCAttackSuccess`/`PlayerAttackSuccess` roll whether a hit lands.
 * `NPCAttack`/`PlayerAttack` then apply a hit or a miss, using the `npcIsMiss`/`playerIsMiss` and
 * crit flags that are already set, not rolling them again. Both sides share several values:
 * `attackStyle`, the combo flags with their `timeScale == 2` check, and the player's
 * `critAttackNum` meter, which fills on hits, blocks and misses until `PlayerHandCritAttack` arms
 * a crit strike. A lethal blow ends in `EndFighting`, either directly or through `EnemyDie`.
 */
using UnityEngine;

public partial class GameController : MonoBehaviour
{
    /// <summary>
    /// Builds a new colour from the RGB of `backColor` and the skeleton's own alpha, so fades set
    /// on the skeleton survive a tint change.
    /// </summary>
    void SetSkeletonColor(Spine.Skeleton skeleton,Color backColor)
    {
        Color newColor = new Color(backColor.r, backColor.g, backColor.b, skeleton.a);
        skeleton.SetColor(newColor);
    }

    /// <summary>
    /// Clearing the selection makes `InteractButtonClicked` return early, so a closed popup cannot
    /// fire a leftover action.
    /// </summary>
    public void InteractButtonClose()
    {
        selectedObject = null;
    }
    public void InteractButtonClicked(GameObject buttonClicked)
    {
        if (selectedObject == null)
        {
            return;
        }
        // The action is picked by comparing the button's visible label with localized strings. A
        // label only matches if it was produced by `LTLocalization` in the current language.
        string buttonText = buttonClicked.transform.FindChild("Label").GetComponent<UILabel>().text;
        if (buttonText == LTLocalization.GetText("卸下"))
        {
            // Unequip identifies the item by the slot type on `EquipUI`, not by an item ID, so the
            // selected object must carry that component.
            player.SendMessage("UnequipItem", selectedObject.GetComponent<EquipUI>().equipSlotType);
        }
        else if (buttonText == LTLocalization.GetText("使用"))
        {
            // Use, place and equip all send the same `UseItem` message with the item ID taken from
            // the object's name. `int.Parse` throws `FormatException` if the name is not numeric.
            player.SendMessage("UseItem", int.Parse(selectedObject.name));
        }
        else if (buttonText == LTLocalization.GetText("放置"))
        {
            player.SendMessage("UseItem", int.Parse(selectedObject.name));
        }
        else if (buttonText == LTLocalization.GetText("装备动词"))
        {
            player.SendMessage("UseItem", int.Parse(selectedObject.name));
        }
        else if (buttonText == LTLocalization.GetText("丢弃"))
        {
            // The three discard-style labels run the same two calls in this order: the special
            // check first, then removing exactly one unit of the item.
            player.GetComponent<Player>().DiscardSpeCheck(int.Parse(selectedObject.name));
            player.GetComponent<Player>().DiscardItem(int.Parse(selectedObject.name), 1);
        }
        else if (buttonText == LTLocalization.GetText("倒空"))
        {
            player.GetComponent<Player>().DiscardSpeCheck(int.Parse(selectedObject.name));
            player.GetComponent<Player>().DiscardItem(int.Parse(selectedObject.name), 1);
        }
        else if (buttonText == LTLocalization.GetText("拆解"))
        {
            player.GetComponent<Player>().DiscardSpeCheck(int.Parse(selectedObject.name));
            player.GetComponent<Player>().DiscardItem(int.Parse(selectedObject.name), 1);
        }
        else if (buttonText == LTLocalization.GetText("配方"))
        {
            //如果是拓展配方，就发拓展配方ID
            if(selectedObject.GetComponent<CraftItemUI>()!=null)
            {
                // Recipe entries that carry a `CraftItemUI` send their own recipe ID. Any other
                // entry falls through to `FindAndShowRecipe`, looked up by the item ID parsed from
                // the name.
                GameObject.Find("CraftUI").SendMessage("SetShowRecipeID", selectedObject.GetComponent<CraftItemUI>().craftReceiptID);
            }
            else
            {
                GameObject.Find("CraftUI").SendMessage("FindAndShowRecipe", int.Parse(selectedObject.name));
            }
            NGUITools.PlaySound(Resources.Load("Sound/Paper") as AudioClip);
            // Only the recipe and learn branches clear `selectedObject`. The other branches leave
            // it set until `InteractButtonClose` runs.
            selectedObject = null;
        }
        else if (buttonText == LTLocalization.GetText("学习"))
        {
            // `AddSkill` receives the selected GameObject itself, not a parsed ID.
            player.GetComponent<Player>().AddSkill(selectedObject);
            selectedObject = null;
        }
    }

    /// <summary>
    /// Restarts the popup from scratch on every call. Both tweens go back to their start before
    /// playing forward, and the `DisableAfterTime` counter is zeroed, so a second message arriving
    /// mid-animation replays the full effect.
    /// </summary>
    public void ShowUpInfo(string showText)
    {
        jobunlockUI.SetActive(true);
        jobunlockUI.GetComponent<TweenScale>().ResetToBeginning();
        jobunlockUI.GetComponent<TweenScale>().PlayForward();
        jobunlockUI.GetComponent<TweenAlpha>().ResetToBeginning();
        jobunlockUI.GetComponent<TweenAlpha>().PlayForward();
        jobunlockUI.GetComponent<DisableAfterTime>().countTime = 0;
        jobunlockUI.transform.FindChild("JobunlockText").GetComponent<UILabel>().text = showText;
    }

    void ShowJobunlockUI(int unlockJobID)
    {
        string unlockJobName = string.Empty;
        switch(unlockJobID)
        {
            case 3:
                unlockJobName = "销售员";
                break;
            case 4:
                unlockJobName = "窃贼";
                break;
            case 5:
                unlockJobName = "屠夫";
                break;
            case 6:
                unlockJobName = "乞丐";
                break;
            case 7:
                unlockJobName = "兽医";
                break;
            case 8:
                unlockJobName = "机修工";
                break;
            case 9:
                unlockJobName = "厨师";
                break;
            case 10:
                unlockJobName = "退伍军人";
                break;
            case 11:
                unlockJobName = "饲养员";
                break;
            case 12:
                unlockJobName = "手工艺人";
                break;
            case 13:
                unlockJobName = "邮差";
                break;
            case 14:
                unlockJobName = "科学家";
                break;
        }
        // Builds two localized header lines and appends the localized job name after a colon, then
        // hands the text to `ShowUpInfo`.
        var showText = LTLocalization.GetText("漫漫旅途为你积累了丰富的经验") + "\n" + LTLocalization.GetText("解锁了新职业") + ": " + LTLocalization.GetText(unlockJobName);
        ShowUpInfo(showText);
    }

    //传送器被激活
    void ChangeWorld()
    {
        //在下个场景创建一个循环用的结束语气泡
        DontDestroyOnLoad(new GameObject(){tag="EndLoadingText", name = worldInfo[nowWorld].endLoadingText});

        //检查是否已到达终点
        if (nowWorld < worldInfo.Length - 1)
        {
            // Advances while a later `worldInfo` entry exists. For example, with 4 worlds, index 2
            // becomes 3, but index 3 stays put and sets `gameEnd` instead.
            nowWorld++;
        }
        else
        {
            gameEnd = true;
        }

        // Both change flags are cleared before the scene reload so the loaded scene does not start
        // a second world change.
        worldToChange = false;
        worldIsChanging = false;

        // Saving happens after `nowWorld`, `gameEnd` and the flags are updated, so the save sees
        // the new world state.
        gameDataManager.Save();

        // The per-world food ad counter starts again at zero for the next world.
        adData.thisWorldFoodADNum = 0;
        Application.LoadLevel("Load");
    }

    /// <summary>
    /// Arms a crit strike once the meter reaches 100. The meter is reset here, and the armed state
    /// (`playerCritAttack`) is consumed by the next crit in `PlayerAttack`.
    /// </summary>
    public void PlayerHandCritAttack()
    {
        if(player.GetComponent<Player>().critAttackNum >= 100)
        {
            playerCritAttack = true;
            player.GetComponent<Player>().critAttackNum = 0;
            critIcon.SetActive(true);
            critIcon.GetComponent<UIPlayTween>().Play(true);
            NGUITools.PlaySound(Resources.Load("Sound/Shock") as AudioClip);
        }
    }

    //创造烟尘
    public void CreateSmoke(Transform parent)
    {
        // Smoke is created only when the `CheckVersion` pref is nonzero. An unset key reads as 0,
        // so no smoke appears by default.
        if(PlayerPrefs.GetInt("CheckVersion")==0)return;
        // The child is created under `rootObject` and then reparented under `parent` with a zero
        // local offset, so it sits exactly on the target.
        GameObject newSmoke = NGUITools.AddChild(rootObject, smokePrefab);
        newSmoke.transform.parent = parent;
        newSmoke.transform.localPosition = Vector3.zero;
    }

    //num为血雾数量
    public void CreateBlood(int num, GameObject target, Transform rootParent)
    {
        // Blood is skipped only when `CheckVersion` is exactly 1, so an unset pref (0) still shows
        // it.
        if(PlayerPrefs.GetInt("CheckVersion")==1)return;
        for (int i = 0; i < num; i++)
        {
            // The integer `Random.Range` excludes its upper bound, so any index into
            // `bloodMistPrefab` can be drawn and none overflows.
            GameObject newBlood = NGUITools.AddChild(rootObject, bloodMistPrefab[Random.Range(0, bloodMistPrefab.Length)]);
            newBlood.transform.parent = rootParent.FindChild("root");
            //如果是动物，血的位置加上偏移
            if(target.GetComponent<FootStepPrinter>() != null && target.GetComponent<FootStepPrinter>().isAnimal)
            {
                // Animals get the normal vertical spread shifted by `bloodOffset`, e.g. a roll of
                // 0.1 with an offset of 0.5 gives y = 0.6.
                newBlood.transform.localPosition = new Vector3(Random.Range(-0.05f, 0.05f), Random.Range(-0.2f, 0.3f)+bloodOffset, 0);
            }
            else
            {
                //如果儿童兵，则更高
                if(target.GetComponent<NPC>() != null && target.GetComponent<NPC>().NPCName == "叛军儿童兵"){
                    // This named NPC gets a fixed height of `bloodOffset` + 1.2 with no vertical
                    // randomness, only horizontal jitter.
                    newBlood.transform.localPosition = new Vector3(Random.Range(-0.05f, 0.05f), bloodOffset + 1.2f, 0);
                }
                else
                {
                    newBlood.transform.localPosition = new Vector3(Random.Range(-0.05f, 0.05f), Random.Range(-0.2f, 0.3f), 0);
                }
            }
            // Each mist gets a random tilt: Y in -20..19 and Z in -90..89 degrees, because the
            // integer overload excludes the maximum.
            newBlood.transform.Rotate(new Vector3(0, Random.Range(-20, 20), Random.Range(-90, 90)));
        }
    }

    /// <summary>
    /// Spawns a floating label on the foreground panel above the player, with `xOffset` shifting it
    /// sideways. Callers pass -0.17 for block and resist labels so they don't overlap the damage
    /// number.
    /// </summary>
    public void PlayerHeadShow(string text, float xOffset)
    {
        GameObject newDamageText = NGUITools.AddChild(forGroundPanel, damageTextPrefab);
        newDamageText.GetComponent<UILabel>().text = text;
        newDamageText.transform.position = player.transform.position + new Vector3(xOffset, damageUIOffset, 0);
    }

    /// <summary>
    /// Default overload with a small random sideways jitter of ±0.03.
    /// </summary>
    public void PlayerHeadShow(string text)
    {
        PlayerHeadShow(text, Random.Range(-0.03f, 0.03f));
    }

    /// <summary>
    /// Does nothing when no enemy is set, so it can be called after the enemy has been cleared.
    /// </summary>
    void NPCHeadShow(string text)
    {
        if (enemy != null)
        {
            GameObject newDamageText = NGUITools.AddChild(forGroundPanel, damageTextPrefab);
            newDamageText.GetComponent<UILabel>().text = text;
            newDamageText.transform.position = enemy.transform.position + new Vector3(Random.Range(-0.03f, 0.03f), damageUIOffset, 0);
        }
    }
    /// <summary>
    /// Clears `npcStartedAtk` so a new enemy attack can begin. The miss label is shown over the
    /// player's head because that is where the blow was aimed.
    /// </summary>
    void NPCMiss()
    {
        npcStartedAtk = false;
        // A pending combo is detected by the doubled `timeScale`. It is ended by restoring the
        // normal `attackSpeed`, and the combo label is still shown even though the hit missed.
        if (enemyAnotherAttack && enemy.GetComponent<NPC>().skeletonAnimation.timeScale == 2)
        {
            enemyAnotherAttack = false;
            enemy.GetComponent<NPC>().skeletonAnimation.timeScale = enemy.GetComponent<NPC>().attackSpeed;
            NPCHeadShow(LTLocalization.GetText("连击"));
        }
        PlayerHeadShow(LTLocalization.GetText("未命中"));
    }
    /// <summary>
    /// Only reacts while `fightingStarted` is true. A miss outside a fight produces no label and no
    /// meter gain.
    /// </summary>
    void PlayerMiss()
    {
        if (fightingStarted)
        {
            if (playerAnotherAttack && player.GetComponent<Player>().skeletonAnimation.timeScale == 2)
            {
                playerAnotherAttack = false;
                player.GetComponent<Player>().skeletonAnimation.timeScale = player.GetComponent<Player>().attackSpeed;
                PlayerHeadShow(LTLocalization.GetText("连击"));
            }
            // A miss still charges the crit meter by 4 × `handCritAtkPercent`. This value is not
            // clamped here; only the clamp in `NPCAttack` bounds it.
            player.GetComponent<Player>().critAttackNum += 4*player.GetComponent<Player>().handCritAtkPercent;
            NPCHeadShow(LTLocalization.GetText("未命中"));
        }
    }
    /// <summary>
    /// Returns whether the enemy's blow lands, as a percentage roll against an accuracy clamped to
    /// 5–95.
    /// </summary>
    bool NPCAttackSuccess()
    {
        float NPChit;
        if(enemy.GetComponent<NPC>().useDamageRange)
        {
            // Range-damage NPCs use `attackAcc` directly. Each point of `agl` adds 2.5%, e.g. 60 ×
            // (1 + 0.025 × 10) = 75.
            NPChit = enemy.GetComponent<NPC>().attackAcc * (1 + 0.025f * enemy.GetComponent<NPC>().agl);
        }
        else
        {
            // Other NPCs take their base accuracy from the equipped weapon's `sideNum` entry in
            // `weaponDate`.
            NPChit = weaponDate[enemy.GetComponent<NPC>().weaponEquipID].sideNum * (1 + 0.025f * enemy.GetComponent<NPC>().agl);
        }
        // The clamp keeps at least a 5% chance to hit and at least a 5% chance to miss.
        NPChit = Mathf.Clamp(NPChit, 5, 95);

        // The integer roll gives 0..99, so a chance of 75 hits on 75 of the 100 values.
        if (Random.Range(0, 100) < NPChit)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Rolls the player's hit, with a bonus that grows with consecutive misses tracked in
    /// `missTimeCount`.
    /// </summary>
    bool PlayerAttackSuccess()
    {
        float playerHit = player.GetComponent<Player>().baseAcc;

        // Style 1 raises accuracy and style 2 lowers it. `PlayerAttack` applies the inverse damage
        // factors, so accurate styles hit softer.
        if (attackStyle == 1)
        {
            playerHit *= 1.4f;
        }
        else if (attackStyle == 2)
        {
            playerHit *= 0.6f;
        }
        else if (attackStyle == 3)
        {
            playerHit *= 0.8f;
        }

        // The clamp applies before the difficulty and streak factors, so the final chance can
        // exceed 95.
        playerHit = Mathf.Clamp(playerHit, 5, 95);

        // On difficulty 0 there is a ×1.15 bonus and +5% per miss. On difficulty 1 it is +3% per
        // miss, and on 2 it is +1%. The streak counts at most 10 misses. Example: base 60,
        // difficulty 1, three misses gives 60 × 1.09 = 65.4.
        if (Random.Range(0f, 100f) < playerHit * (gameDifficulty == 0 ? 1.15f : 1) * (1 + Mathf.Min(10, missTimeCount) * 0.01f * (5 - 2 * gameDifficulty)))
        {
            // A hit resets the streak, so the bonus only helps during a run of misses.
            missTimeCount = 0;
            return true;
        }
        else
        {
            // The count keeps growing past 10, but `Mathf.Min` caps its effect.
            missTimeCount++;
            return false;
        }
    }

    /// <summary>
    /// Resolves one enemy blow against the player. It uses the `npcIsMiss` and `npcIsCrit` flags
    /// that were set earlier, rather than rolling again.
    /// </summary>
    void NPCAttack()
    {
        // Cleared before the null check so the attack flag is released even if the enemy is gone.
        npcStartedAtk = false;
        if (enemy == null)
        {
            return;
        }
        // Same combo ending as in `NPCMiss`: the doubled speed falls back to `attackSpeed` and the
        // combo label is shown.
        if (enemyAnotherAttack && enemy.GetComponent<NPC>().skeletonAnimation.timeScale == 2)
        {
            enemyAnotherAttack = false;
            enemy.GetComponent<NPC>().skeletonAnimation.timeScale = enemy.GetComponent<NPC>().attackSpeed;
            NPCHeadShow(LTLocalization.GetText("连击"));
        }
        //如果敌方有攻击音效
        if(enemy.GetComponent<NPC>().NPCAttackFire.Length>0)
        {
            // The attack sound plays whether or not the blow lands.
            AudioSource.PlayClipAtPoint(enemy.GetComponent<NPC>().NPCAttackFire[Random.Range(0, enemy.GetComponent<NPC>().NPCAttackFire.Length)], transform.position);
        }
        //敌人打中
        if (!npcIsMiss)
        {
            //不触发抵消状态
            bool takeSnare = false;
            float npcExpectDamage;
            if (enemy.GetComponent<NPC>().useDamageRange)
            {
                // Base damage is drawn from the NPC's own two-element `damageRange`, or otherwise
                // from the equipped weapon's main min/max. Strength then adds 2% per point.
                npcExpectDamage = Random.Range((float)enemy.GetComponent<NPC>().damageRange[0], (float)enemy.GetComponent<NPC>().damageRange[1]);
            }
            else
            {
                npcExpectDamage = Random.Range((float)weaponDate[enemy.GetComponent<NPC>().weaponEquipID].mainMinNum, (float)weaponDate[enemy.GetComponent<NPC>().weaponEquipID].mainMaxNum);
            }

            //npc加力量
            npcExpectDamage = (1 + 0.02f * enemy.GetComponent<NPC>().str) * npcExpectDamage;

            //伤害下限是0.1
            npcExpectDamage = Mathf.Max(0.1f, npcExpectDamage);

            // The label is created before the dodge roll. It shows either the damage number or the
            // dodge text, and the dodge succeeds when the roll is below `evdRate`.
            GameObject damageText = NGUITools.AddChild(forGroundPanel, damageTextPrefab);
            damageText.transform.position = player.transform.position + new Vector3(Random.Range(-0.02f, 0.02f), damageUIOffset, 0);
            // One blood mist for a normal hit; a crit raises this to 2.
            int bloodNum = 1;
            //是否闪避
            if (player.GetComponent<Player>().evdRate <= Random.Range(0f, 100f))
            {
                //是否暴击
                if (npcIsCrit)
                {
                    // A crit multiplies damage by 1.5 plus 3% per enemy strength point, e.g. str
                    // 10 gives ×1.8.
                    npcExpectDamage *= 1.5f + 0.03f*enemy.GetComponent<NPC>().str;
                    damageText.GetComponent<UILabel>().color = Color.red;
                    damageText.GetComponent<TweenScale>().to = new Vector3(1.5f, 1.5f, 1.5f);
                    bloodNum = 2;
                    gameObject.SendMessage("StartShake");
                    // The crit stagger chance is 100 − 3 × `con` percent, so con 10 staggers 70%
                    // of the time and con 34 or more never does.
                    if (Random.Range(0, 100) >= 3 * player.GetComponent<Player>().con)
                    {
                        takeSnare = true;
                    }
                }
                else
                {
                    gameObject.SendMessage("StartSmallShake");
                }
                float playerRealArmor,armorFactor;
                // A defence proc doubles `maxArmor` instead of rolling armor between `minArmor`
                // and `maxArmor`.
                if (player.GetComponent<Player>().doubleDefRate > Random.Range(0f, 100f))
                {
                    playerRealArmor = 2 * player.GetComponent<Player>().maxArmor;
                    PlayerHeadShow(LTLocalization.GetText("抵抗"), -0.17f);
                    NGUITools.PlaySound(Resources.Load("Sound/defence") as AudioClip);
                }
                else
                {
                    playerRealArmor = Random.Range(player.GetComponent<Player>().minArmor, player.GetComponent<Player>().maxArmor);
                }
                // Armor gives diminishing returns. With armor 10, the reduction is 0.6 / 1.6 =
                // 0.375, so the factor is 0.625. Armor 40 gives a factor of about 0.29.
                armorFactor = 1 - 0.06f * playerRealArmor / (1 + 0.06f * playerRealArmor);
                //npc damage lose
                npcExpectDamage *= armorFactor;

                //如果使用大剑，降低所受伤害
                if (attackStyle == 3)
                {
                    // Style 3 also cuts incoming damage by 20%, on top of its lower hit and damage
                    // factors.
                    npcExpectDamage *= 0.8f;
                }

                //如果玩家正在防御
                if (playerDefencing)
                {
                    // Blocking halves the damage and freezes time briefly. It also charges the
                    // meter by 25 × `handCritAtkPercent` instead of the 5 for being hit.
                    npcExpectDamage *= 0.5f;
                    PlayerHeadShow(LTLocalization.GetText("格挡"), -0.17f);
                    NGUITools.PlaySound(Resources.Load("Sound/defence") as AudioClip);
                    StartCoroutine(ChangeTimeScale(0.01f, 0.15f));
                    //格挡加25暴击
                    player.GetComponent<Player>().critAttackNum += 25 * player.GetComponent<Player>().handCritAtkPercent;
                }
                else
                {
                    //被击中加5暴击
                    player.GetComponent<Player>().critAttackNum += 5 * player.GetComponent<Player>().handCritAtkPercent;
                }
                // The meter is bounded to 0–100 so `PlayerHandCritAttack` always sees at most its
                // threshold.
                player.GetComponent<Player>().critAttackNum = Mathf.Clamp(player.GetComponent<Player>().critAttackNum, 0, 100);

                // The stagger chance uses hp before this hit: the larger of 1% of damage and half
                // the damage-to-hp ratio, reduced 2% per `con`. Example: damage 10, hp 50, con 10
                // gives max(0.1, 0.1) × 0.8 = 0.08.
                float snareChance = Mathf.Max(0.01f*npcExpectDamage,0.5f*npcExpectDamage/player.GetComponent<Player>().hp)*(1-0.02f*player.GetComponent<Player>().con);
                // Any stagger, whether from the crit roll or this one, breaks the player's defence
                // and plays the hit animation on track 1.
                if(Random.Range(0f,1f)<snareChance)takeSnare = true;
                //如果玩家被制止
                if (takeSnare)
                {
                    player.GetComponent<Player>().skeletonAnimation.state.SetAnimation(1, "Hit",false);
                    player.GetComponent<Player>().skeletonAnimation.timeScale = 1.2f;
                    playerDefencing = false;
                }

                // The status rolls below use hp after this subtraction, so a heavy blow on low hp
                // pushes their ratios up sharply.
                player.GetComponent<Player>().hp -= npcExpectDamage;
                //统计成就
                PlayerPrefs.SetFloat("ach_TakeDamage",(PlayerPrefs.HasKey("ach_TakeDamage") ? PlayerPrefs.GetFloat("ach_TakeDamage") : 0)+npcExpectDamage );
                //流血状态
                if (Random.Range(0f,1f) < 0.05f * npcExpectDamage / player.GetComponent<Player>().hp)
                {
                    // Each of the first two status rolls is independent. The last three form one
                    // `else-if` chain, so at most one of those buffs is added per hit.
                    player.GetComponent<Player>().AddBuff(18, 5);
                }
                //溃伤
                if (Random.Range(0f, 1f) < 0.02f * npcExpectDamage / player.GetComponent<Player>().hp)
                {
                    player.GetComponent<Player>().AddBuff(20, 5);
                }
                //骨折
                if (Random.Range(0f, 1f) < 0.01f * npcExpectDamage / player.GetComponent<Player>().hp)
                {
                    player.GetComponent<Player>().AddBuff(27, 5);
                }
                //重创
                else if (Random.Range(0f, 1f) < 0.03f * npcExpectDamage / player.GetComponent<Player>().hp)
                {
                    player.GetComponent<Player>().AddBuff(26, 5);
                }
                //轻伤
                else if (Random.Range(0f, 1f) < 0.06f * npcExpectDamage / player.GetComponent<Player>().hp)
                {
                    player.GetComponent<Player>().AddBuff(25, 5);
                }
                // Damage is shown with one decimal, e.g. `-7.3`.
                damageText.GetComponent<UILabel>().text = "-" + npcExpectDamage.ToString("f1");
                // Blood attaches to the bone root of the player's `SkeletonUtility`.
                CreateBlood(bloodNum,player, player.GetComponent<Player>().skeletonAnimation.GetComponent<SkeletonUtility>().boneRoot);
                //玩家受击音效
                AudioSource.PlayClipAtPoint(defaultMaleHitSound[Random.Range(0,defaultMaleHitSound.Length)],transform.position);
                AudioSource.PlayClipAtPoint(Resources.Load("Sound/AtkHit" + Random.Range(0, 3)) as AudioClip, transform.position);
            }
            //玩家闪避
            else
            {
                damageText.GetComponent<UILabel>().text = LTLocalization.GetText("闪避");
            }
            //玩家生命值清零
            if(player.GetComponent<Player>().GetState(0)<= 0)
            {
                // This check runs after dodges too, but a dodge leaves hp unchanged, so it only
                // fires when the player's state 0 is already at zero or below.
                GALog2("Kill");
                CreateBlood(3,player, player.GetComponent<Player>().skeletonAnimation.GetComponent<SkeletonUtility>().boneRoot);
                NPCSpeak(enemy.GetComponent<NPC>().NPCWinTalk,enemy);
                // Setting the enemy state to -1 before `EndFighting` marks it as the winner.
                // `EnemyDie` uses -2 for a defeated enemy.
                enemy.GetComponent<NPC>().state = -1;
                EndFighting();
            }
        }
        //敌人打不中
        else
        {
            NPCMiss();
        }
    }
    /// <summary>
    /// Resolves one player blow against the enemy. The combo check runs first, even before
    /// confirming a fight is active.
    /// </summary>
    void PlayerAttack()
    {
        if (playerAnotherAttack && player.GetComponent<Player>().skeletonAnimation.timeScale == 2)
        {
            playerAnotherAttack = false;
            player.GetComponent<Player>().skeletonAnimation.timeScale = player.GetComponent<Player>().attackSpeed;
            PlayerHeadShow(LTLocalization.GetText("连击"));
        }
        // Without an enemy or an active fight, the blow does nothing beyond the combo reset.
        if (enemy != null && fightingStarted)
        {
            //人打中
            if (!playerIsMiss)
            {
                //不触发抵消状态
                bool takeSnare = false;
                //玩家随机伤害
                float playerExpectDamage = Random.Range(player.GetComponent<Player>().minDamage, player.GetComponent<Player>().maxDamage);
                //如果攻击方式是体术，降低伤害
                if (attackStyle == 1)
                {
                    // These damage factors mirror the accuracy factors: style 1 gives ×0.6, style
                    // 2 gives ×1.4, and style 3 gives ×0.8.
                    playerExpectDamage *= 0.6f;
                }
                //如果使用弓，增加伤害
                else if (attackStyle == 2)
                {
                    playerExpectDamage *= 1.4f;
                }
                //如果使用大剑，降低伤害
                else if (attackStyle == 3)
                {
                    playerExpectDamage *= 0.8f;
                }
                //加个万一机制，以保证伤害不为零
                playerExpectDamage = Mathf.Max(0.1f, playerExpectDamage);
                GameObject damageText = NGUITools.AddChild(forGroundPanel, damageTextPrefab);
                damageText.transform.position = enemy.transform.position + new Vector3(Random.Range(-0.02f, 0.02f), damageUIOffset,0);
                // A crit always connects. A normal hit lands when the roll is at least the enemy's
                // `agl`, so agl 25 dodges about a quarter of normal hits.
                int bloodNum = 1;
                //是否是暴击，或者闪避失败
                if (playerIsCrit || enemy.GetComponent<NPC>().agl <= Random.Range(0f, 100f))
                {
                    if (playerIsCrit)
                    {
                        //如果不是暴击攻击状态，则乘少点，减少暴击计数
                        if (!playerCritAttack)
                        {
                            // Unarmed crits outside crit-strike mode multiply by `cirtAtkPercent`
                            // and take 15 off the meter.
                            playerExpectDamage *= player.GetComponent<Player>().cirtAtkPercent;
                            gameObject.SendMessage("StartShake");
                            player.GetComponent<Player>().critAttackNum -= 15;
                        }
                        //如果是暴击状态,则乘更多，不减暴击计数能量
                        else
                        {
                            // In crit-strike mode the multiplier gains 3% per player strength, and
                            // damage is floored at `maxDamage`. The mode is then consumed: the
                            // icon is hidden and `Time.timeScale` is restored from `nowTimeScale`.
                            playerExpectDamage *= player.GetComponent<Player>().cirtAtkPercent + 0.03f*player.GetComponent<Player>().str;
                            playerExpectDamage = Mathf.Max(playerExpectDamage, player.GetComponent<Player>().maxDamage);
                            playerCritAttack = false;
                            critIcon.SetActive(false);
                            Time.timeScale = nowTimeScale;
                            gameObject.SendMessage("StartBigShake");
                        }
                        damageText.GetComponent<UILabel>().color = Color.red;
                        damageText.GetComponent<TweenScale>().to = new Vector3(1.5f, 1.5f, 1.5f);
                        bloodNum = 2;
                        // The integer roll gives 0..99, so an enemy with con 30 is staggered on
                        // 70% of crits.
                        if (Random.Range(0, 100) >= enemy.GetComponent<NPC>().con)
                        {
                            takeSnare = true;
                        }

                        // On half of all crits the enemy speaks: a random line for people, or a
                        // fixed cry for animals.
                        if(Random.Range(0,2) == 0)
                        {
                            if(!enemy.GetComponent<FootStepPrinter>().isAnimal)
                            {
                                NPCSpeak(critHittenSpeak[Random.Range(0,critHittenSpeak.Length)]);
                            }
                            else
                            {
                                NPCSpeak("嗷呜~");
                            }
                        }
                    }
                    else
                    {
                        gameObject.SendMessage("StartSmallShake");
                        //普通攻击也有小几率成功
                        float snareChance = 0.3f * playerExpectDamage / enemy.GetComponent<NPC>().con;
                        if (Random.Range(0f, 1f) < snareChance)
                        {
                            takeSnare = true;
                        }
                        // Each normal hit adds 2 × `handCritAtkPercent` to the meter.
                        player.GetComponent<Player>().critAttackNum += 2*player.GetComponent<Player>().handCritAtkPercent;
                    }
                    //敌人受击音效
                    if (enemy.GetComponent<NPC>().NPCHurt.Length > 0)
                    {
                        AudioSource.PlayClipAtPoint(enemy.GetComponent<NPC>().NPCHurt[Random.Range(0, enemy.GetComponent<NPC>().NPCHurt.Length)], transform.position);
                    }
                    else if(enemy.GetComponent<NPC>().isFemale || enemy.GetComponent<NPC>().NPCName == "叛军儿童兵")
                    {
                        AudioSource.PlayClipAtPoint(defaultFemaleHitSound[Random.Range(0, defaultFemaleHitSound.Length)], transform.position);
                    }
                    else
                    {
                        AudioSource.PlayClipAtPoint(defaultMaleHitSound[Random.Range(0, defaultMaleHitSound.Length)], transform.position);
                    }
                    // A stagger plays the hit animation and clears `npcStartedAtk`, which cancels
                    // an enemy attack that was already winding up.
                    if (takeSnare)
                    {
                        enemy.GetComponent<NPC>().skeletonAnimation.state.SetAnimation(1, "Hit", false);
                        enemy.GetComponent<NPC>().skeletonAnimation.timeScale = 1.2f;
                        npcStartedAtk = false;
                    }
                    AudioSource.PlayClipAtPoint(Resources.Load("Sound/AtkHit" + Random.Range(0, 3)) as AudioClip, transform.position);
                    //扣血
                    enemy.GetComponent<NPC>().hp -= playerExpectDamage;

                    //敌人交流语句,50%概率
                    if(Random.Range(0,2)==0 && enemy.GetComponent<NPC>().hp / enemy.GetComponent<NPC>().maxHp <= 0.1f)
                    {
                        // Reached on a coin flip once the enemy's remaining hp is at most a tenth
                        // of `maxHp`, e.g. 8 of 100.
                        if(!enemy.GetComponent<FootStepPrinter>().isAnimal)
                        {
                            NPCSpeak(hpLowSpeak[Random.Range(0,hpLowSpeak.Length)]);
                        }
                        else
                        {
                            NPCSpeak("呜呜~");
                        }
                    }

                    // The lifetime damage total in PlayerPrefs starts from 0 when the key is
                    // missing.
                    PlayerPrefs.SetFloat("ach_GiveDamage",(PlayerPrefs.HasKey("ach_GiveDamage") ? PlayerPrefs.GetFloat("ach_GiveDamage") : 0)+playerExpectDamage);
                    damageText.GetComponent<UILabel>().text = "-" + playerExpectDamage.ToString("f1");
                    CreateBlood(bloodNum,enemy, enemy.GetComponent<NPC>().skeletonAnimation.GetComponent<SkeletonUtility>().boneRoot);
                }
                //敌人闪避
                else
                {
                    damageText.GetComponent<UILabel>().text = LTLocalization.GetText("闪避");
                }
                //敌人生命值清零
                if (enemy.GetComponent<NPC>().hp <= 0)
                {
                    // The death check runs even after a dodge, but only hp at or below 0 triggers
                    // `EnemyDie`.
                    EnemyDie();
                }
            }
            //人打不中
            else
            {
                PlayerMiss();
            }
        }
    }
    /// <summary>
    /// Handles a defeated enemy: effects, loot, job bonuses, experience, sounds, achievements and
    /// world or event progress, ending the fight last.
    /// </summary>
    void EnemyDie()
    {
        CreateBlood(4,enemy, enemy.GetComponent<NPC>().skeletonAnimation.GetComponent<SkeletonUtility>().boneRoot);
        CreateSmoke(enemy.transform);
        NPCSpeak(enemy.GetComponent<NPC>().NPCLoseTalk.Replace("\\n", "\n"), enemy);
        if (enemy.GetComponent<NPC>().inventoryItemID.Length > 0)
        {
            for (int i = 0; i < enemy.GetComponent<NPC>().inventoryItemID.Length; i++)
            {
                // Non-negative inventory entries are item IDs given at the enemy's position.
                // Negative entries are passed to `GetPostCard` instead.
                if (enemy.GetComponent<NPC>().inventoryItemID[i] > -1)
                {
                    player.GetComponent<Player>().GetItem(enemy.GetComponent<NPC>().inventoryItemID[i], enemy.transform.position);
                }
                else
                {
                    GetPostCard(enemy.GetComponent<NPC>().inventoryItemID[i]);
                }
            }
        }
        //如果是屠夫，掉落肉片
        if(startJob == "屠夫" && Random.value<0.5f && enemy.GetComponent<FootStepPrinter>() != null && enemy.GetComponent<FootStepPrinter>().isAnimal)
        {
            // This job bonus applies only to enemies with a `FootStepPrinter` marked as an animal,
            // and only on half of kills.
            player.GetComponent<Player>().GetItem(209, enemy.transform.position);
        }
        //退伍军人加拳击
        if(startJob == "退伍军人")
        {
            player.GetComponent<Player>().ChangeState(1,15);
        }
        // Experience is scaled by 1.2 for the job matched here and then truncated, e.g. 25 becomes
        // 30 and 11 becomes 13.
        player.GetComponent<Player>().GetExp((int)(enemy.GetComponent<NPC>().NPCExp*(startJob == "退伍军人" ? 1.2f : 1)));
        
        if (enemy.GetComponent<NPC>().NPCDie.Length > 0)
        {
            AudioSource.PlayClipAtPoint(enemy.GetComponent<NPC>().NPCDie[Random.Range(0, enemy.GetComponent<NPC>().NPCDie.Length)], transform.position);
        }
        else if(enemy.GetComponent<NPC>().isFemale || enemy.GetComponent<NPC>().NPCName == "叛军儿童兵")
        {
            AudioSource.PlayClipAtPoint(defaultFemaleDieSound[Random.Range(0, defaultFemaleDieSound.Length)], transform.position);
        }
        else
        {
            AudioSource.PlayClipAtPoint(defaultMaleDieSound[Random.Range(0, defaultMaleDieSound.Length)], transform.position);
        }

        // State -2 marks the enemy as defeated. The collider is then disabled so it no longer
        // receives clicks or collisions.
        enemy.GetComponent<NPC>().state = -2;
        //成就
        PlayerPrefs.SetInt("ach_TotalKill",(PlayerPrefs.HasKey("ach_TotalKill") ? PlayerPrefs.GetInt("ach_TotalKill") : 0)+1);
        enemy.GetComponent<BoxCollider>().enabled = false;
        // The death animation is set on both tracks 1 and 0, so an attack or hit animation still
        // playing on track 1 does not override it.
        enemy.GetComponent<NPC>().skeletonAnimation.state.SetAnimation(1, "Die",false);
        enemy.GetComponent<NPC>().skeletonAnimation.state.SetAnimation(0, "Die", false);
        // Killing this enemy can also finish the current big event.
        if (enemy.GetComponent<NPC>().dieChangeBigevent)
        {
            BigEventFinished();
        }
        if (enemy.GetComponent<NPC>().dieChangeWorld)
        {
            // This only flags the world change; `ChangeWorld` performs it later. The boss kill
            // achievement is counted per world index.
            worldToChange = true;
            PlayerPrefs.SetInt("ach_KillBoss" + nowWorld, (PlayerPrefs.HasKey("ach_KillBoss" + nowWorld) ? PlayerPrefs.GetInt("ach_KillBoss" + nowWorld) : 0) + 1);
        }
        // Clears the current event reference if the defeated enemy was the event object.
        if (enemy == nowEventObject)
        {
            nowEventObject = null;
        }
        // `EnemyDefeatingTime` is set just before `EndFighting`, which runs last so all state
        // above is settled first.
        EnemyDefeatingTime = 1;
        EndFighting();
    }
}
