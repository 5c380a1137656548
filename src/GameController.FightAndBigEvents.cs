/*
 * Runs the encounter side of GameController: the walk/stop toggle, the fight lifecycle, settings
 * toggles stored in PlayerPrefs, paper and postcard pop-ups, and scripted events such as the
 * deserter ambush and the game-end hand-off. A fight goes through StartFighting, which sets
 * fighting with fightingStarted false. It then passes through StartFightButtonClicked or
 * SureStartFightButtonClicked, which set fightingStarted, and ends with EndFighting clearing every
 * per-fight flag. Event choices reach the private handlers by method-name strings such as
 * callSpeFuc or the callback name given to StartDoingStuff. Several paths set Time.timeScale to 0,
 * and StopPaperInfo, EndFighting and QuitGame set it back.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using Random = UnityEngine.Random;
public partial class GameController : MonoBehaviour {
  public void PlayerGo() {
    // Entering walk mode releases the event the player was standing at, so its button and NPC can
    // no longer be used from here.
    going=true;
    goButton.GetComponent<UISprite>().spriteName="rest";
    goButton.GetComponent<UIButton>().normalSprite="rest";
    if (nowEventObject!=null){
      DeactiveEventButton();
      morechanceADShowed=false;
      if (nowEventObject.GetComponent<NPC>()!=null){
        // State -2 is left as is; any other NPC state is reset to 0 when the player walks away.
        if(nowEventObject.GetComponent<NPC>().state!=-2){
          nowEventObject.GetComponent<NPC>().state=0;
        }
        // Disabling the collider stops the same NPC from being hit again as the player moves on.
        nowEventObject.GetComponent<BoxCollider>().enabled=false;
      }
      nowEventObject=null;
      // The player collider is moved to the Ignore Raycast layer once the current event is
      // dropped; EndFighting does the same.
      player.GetComponent<Player>().playerCollider.layer=LayerMask.NameToLayer("Ignore Raycast");
    }
  }
  
  private void StartFighting(GameObject enemyObject){
    // Strips EventIcon children from the enemy so its marker no longer shows during the fight.
    for(int i=0;i<enemyObject.transform.childCount;i++){
      var child=enemyObject.transform.GetChild(i);
      if(child.CompareTag("EventIcon")) GameObject.Destroy(child.gameObject);
    }
    player.SendMessage("RefreshPlayerWeapon");
    NGUITools.PlaySound(Resources.Load("Sound/StartFight") as AudioClip);
    leaveButton.SetActive(false);
    noGoIcon.SetActive(true);
    DeactiveEventButton();
    canSave=false;
    NPCTradeUI.SetActive(false);
    NPCGambleUI.SetActive(false);
    atkMenu.SetActive(true);
    fightChoice.GetComponent<UIPlayTween>().Play(true);
    startFightButton.SetActive(true);
    startFightButton.GetComponent<UIPlayTween>().Play(true);
    enemy=enemyObject;
    // Sets fighting with fightingStarted false, so the enemy is engaged but the exchange waits for
    // the player to confirm with the start button.
    fighting=true;
    fightingStarted=false;
    // Fighting also stops the walk: going is cleared and the go button shows the "go" sprite
    // again.
    going=false;
    goButton.GetComponent<UISprite>().spriteName="go";
    goButton.GetComponent<UIButton>().normalSprite="go";
    player.GetComponent<Player>().skeletonAnimation.AnimationName="Idle";
    npcStartedAtk=false;
    playerDefencing=false;
    gameTutorial.MainTutorialStart(4);
    startFightAnim.AnimationName="start";
  }
  
  public void StartFightButtonClicked(){
    // Until tutorial step 13's finish key is saved as non-zero, the button only runs that tutorial
    // step. With a weapon (weaponEquipID not -1) the fight begins at once. Unarmed, a confirmation
    // menu opens first.
    if(PlayerPrefs.GetInt(gameTutorial.mainTutorial[13].finishName)==0){
      gameTutorial.MainTutorialStart(13);
    }
    else if(player.GetComponent<Player>().weaponEquipID!=-1){
      noItemIcon.SetActive(true);
      itemMenu.SetActive(false);
      // The armed path tweens the button away, while SureStartFightButtonClicked deactivates it
      // outright; both set fightingStarted and play the same sound and "end" animation.
      startFightButton.GetComponent<UIPlayTween>().Play(false);
      sureStartFightMenu.SetActive(false);
      fightingStarted=true;
      startFightAnim.AnimationName="end";
      NGUITools.PlaySound(Resources.Load("Sound/WeaponSharp") as AudioClip);
    }
    else{
      // The unarmed path does not start anything; fightingStarted stays false until
      // SureStartFightButtonClicked runs.
      sureStartFightMenu.SetActive(true);
      noItemIcon.SetActive(true);
      startFightButton.SetActive(false);
    }
  }
  public void LeaveButtonClicked(){
    sureLeaveMenu.SetActive(true);
  }
  public void SureLeaveButtonClicked(){
    QuitGame();
  }
  public void NotSureLeaveButtonClicked(){
    sureLeaveMenu.SetActive(false);
  }
  public void SureStartFightButtonClicked(){
    noItemIcon.SetActive(true);
    itemMenu.SetActive(false);
    startFightButton.SetActive(false);
    sureStartFightMenu.SetActive(false);
    // Mirrors the armed branch of StartFightButtonClicked, so the two must stay in step if the
    // start sequence changes.
    fightingStarted=true;
    startFightAnim.AnimationName="end";
    NGUITools.PlaySound(Resources.Load("Sound/WeaponSharp") as AudioClip);
  }
  public void NotSureStartFightButtonClicked(){

    // Backing out restores the start button and hides noItemIcon, returning to the state
    // StartFighting left.
    sureStartFightMenu.SetActive(false);
    noItemIcon.SetActive(false);
    startFightButton.SetActive(true);
  }
  
  /// <summary>
  /// Runs at the end of both the "start" and "end" animations. Hiding the button only when
  /// fightingStarted keeps the "start" animation from removing it before the player has pressed it.
  /// </summary>
  public void StartFightAnimFinished(){    
    if(!fightingStarted){
      return;
    }
    startFightButton.SetActive(false);
  }
  private void EndFighting(){
    fightChoice.GetComponent<UIPlayTween>().Play(false);
    startFightButton.SetActive(false);
    noGoIcon.SetActive(false);
    noItemIcon.SetActive(false);
    // Saving is allowed again only outdoors and when no special event has been created.
    if (!isIndoor&&!nowSpeEventCreated){
      canSave=true;
    }
    // Indoors, the leave button comes back unless noLeave is set; ShowLeaveButton sets noLeave.
    if (isIndoor&&!noLeave){
      leaveButton.SetActive(true);
    }
    if (nowEventObject!=null){
      ActiveEventButton();
    }
    player.GetComponent<Player>().skeletonAnimation.AnimationName="Idle";
    // The enemy's NPC UI is hidden and the reference is cleared so later code sees no current
    // enemy.
    if (enemy!=null){
      enemy.GetComponent<NPC>().NPCUI.SetActive(false);
      enemy=null;
    }
    fighting=false;
    fightingStarted=false;
    playerAnotherAttack=false;
    enemyAnotherAttack=false;
    // Resets every per-fight flag and the NPC attack timer so the next StartFighting begins clean.
    npcNextAttack=0f;
    npcStartedAtk=false;
    playerDefencing=false;    
    playerIsCrit=false;
    playerIsMiss=false;
    npcIsCrit=false;
    npcIsMiss=false;
    // Restores normal speed in case the fight ended while time was scaled or paused.
    Time.timeScale=1;
    player.GetComponent<Player>().playerCollider.layer=LayerMask.NameToLayer("Ignore Raycast");
    if(medBar.nowMedID==-1) medBar.LeftClicked();
  }
  
  public void LeftRightButtonClicked(){
    // Flips the stored value between 0 and 1. The button then shows sprite 关 for 0 and 开 for 1,
    // and the layout is reapplied at once.
    PlayerPrefs.SetInt("leftRightSetting",PlayerPrefs.GetInt("leftRightSetting")==0?1:0);
    leftRightButtonSprite.spriteName=PlayerPrefs.GetInt("leftRightSetting")==0?"关":"开";
    SetLeftRightHand();
  }
  
  public void NoColorButtonClicked(){
    PlayerPrefs.SetInt("NoColorMode",PlayerPrefs.GetInt("NoColorMode")==0?1:0);
    // Only the stored flag and its button sprite change here. Same mapping as above: 关 for 0, 开
    // for 1.
    NoColorButtonSprite.spriteName=PlayerPrefs.GetInt("NoColorMode")==0?"关":"开";
  }
  
  private void SetLeftRightHand(){
    // The setting is used as an index, so every entry's leftRightLocalPos needs positions at
    // indices 0 and 1. For example, setting 1 moves each targetObj to its second position.
    int setting=PlayerPrefs.GetInt("leftRightSetting");
    for(int i=0;i<leftRightSettings.Count;i++){
      leftRightSettings[i].targetObj.transform.localPosition=leftRightSettings[i].leftRightLocalPos[setting];
    }
  }
  public void EventMarkButtonClicked(){
    PlayerPrefs.SetInt("eventMarkSetting",PlayerPrefs.GetInt("eventMarkSetting")==0?1:0);
    // This toggle's sprite mapping is the reverse of the others: 0 means event icons are shown and
    // uses 开.
    eventMarkButtonSprite.spriteName=PlayerPrefs.GetInt("eventMarkSetting")==0?"开":"关";
    // Only icons already in the scene are updated. FindGameObjectsWithTag returns active objects
    // only, so inactive icons keep their old visibility.
    GameObject[] iconArray=GameObject.FindGameObjectsWithTag("EventIcon");
    for(int i=0;i<iconArray.Length;i++){
      if(PlayerPrefs.GetInt("eventMarkSetting")==0){
        iconArray[i].GetComponent<UISprite>().enabled=true;
      }
      else{
        iconArray[i].GetComponent<UISprite>().enabled=false;
      }
    }
  }
  public void NoiseEffectButtonClicked(){
    PlayerPrefs.SetInt("noiseEffectSetting",PlayerPrefs.GetInt("noiseEffectSetting")==0?1:0);
    // The stored flag and the camera component are flipped separately. The sprite follows the
    // component's state, not the saved value.
    gameCamera.GetComponent<NoiseEffect>().enabled=!gameCamera.GetComponent<NoiseEffect>().enabled;
    noiseEffectButtonSprite.spriteName=gameCamera.GetComponent<NoiseEffect>().enabled==true?"开":"关";
  }
  
  void OnApplicationPause(bool pause){
    // Both pausing and resuming save the game; only the analytics session call differs.
    if (pause==true){
      PELTARO.AnalyticsManager.instance.EndSession();
      gameDataManager.Save();
    }
    else{
      PELTARO.AnalyticsManager.instance.StartSession();
      gameDataManager.Save();
    }
  }
  public void QuitGame(){
    gameDataManager.Save();
    // Time is reset before loading the menu, since pop-ups here can leave timeScale at 0 and the
    // value would carry into the next scene.
    Time.timeScale=1;
    Application.LoadLevel("Menu");
  }
  public void RunButtonClicked(UISprite runButton){
    if(runButton.spriteName=="walk"){
      runButton.spriteName="run";
      runButton.GetComponent<UIButton>().normalSprite="run";
      // Both branches set nowTimeScale to 1, which is what StopPaperInfo later restores; only the
      // running flag and sprites differ.
      nowTimeScale=1;
      running=true;

    }
    else if(runButton.spriteName=="run"){
      runButton.spriteName="walk";
      runButton.GetComponent<UIButton>().normalSprite="walk";
      nowTimeScale=1;
      running=false;
    }
  }
  public void ShowPaperInfo(string paperText){
    paperUI.transform.FindChild("back").gameObject.SetActive(true);
    // The localized text may hold literal backslash-n sequences, which are turned into real line
    // breaks.
    paperUI.transform.FindChild("Paper").FindChild("PaperText").GetComponent<UILabel>().text=LTLocalization.GetText(paperText).Replace("\\n","\n");
    // This overload has no picture, so the photo child is hidden; the int overload shows it.
    paperUI.transform.FindChild("Paper").FindChild("Photo").gameObject.SetActive(false);
    paperUI.transform.FindChild("Paper").GetComponent<TweenPosition>().PlayForward();
    paperUI.GetComponent<BoxCollider>().enabled=true;
    paperUI.GetComponent<AudioSource>().Play();
    PlayerStop();
    // Freezes the game while the paper is open; StopPaperInfo restores nowTimeScale.
    Time.timeScale=0;
    // When startJob matches this job name, reading a paper grants buff 14 for 30 seconds.
    if (startJob=="邮差"){
      player.GetComponent<Player>().AddBuff(14,30.0f);
    }
  }
  
  public void ShowPaperInfo(int paperID){
    paperUI.transform.FindChild("back").gameObject.SetActive(true);
    // paperID selects the entry in randomPaperText and also names the photo sprite. For example,
    // ID 3 shows sprite "3" and saves the key "Papertext3" as 1.
    paperUI.transform.FindChild("Paper").FindChild("PaperText").GetComponent<UILabel>().text=LTLocalization.GetText(randomPaperText[paperID]).Replace("\\n","\n");
    paperUI.transform.FindChild("Paper").FindChild("Photo").gameObject.SetActive(true);
    paperUI.transform.FindChild("Paper").FindChild("Photo").GetComponent<UISprite>().spriteName=paperID.ToString();    
    paperUI.transform.FindChild("Paper").GetComponent<TweenPosition>().PlayForward();
    paperUI.GetComponent<BoxCollider>().enabled=true;
    paperUI.GetComponent<AudioSource>().Play();
    PlayerStop();
    Time.timeScale=0;
    PlayerPrefs.SetInt("Papertext"+paperID.ToString(),1);
    if (startJob=="邮差"){
      player.GetComponent<Player>().AddBuff(14,30.0f);
    }
  }
  
  public void StopPaperInfo(){
    Time.timeScale=nowTimeScale;
  }
  public void StopTimeScale(){
    Time.timeScale=0;
  }
  public void ShowPostCardButton(GameObject buttonClicked){
    // The clicked button's name must be a plain integer such as "4"; any other name makes
    // int.Parse throw.
    ShowPostCard(int.Parse(buttonClicked.name));
  }
  private void ShowPostCard(int cardID){
    postCardUI.SetActive(true);
    // The card UI opens and time stops for every ID. IDs outside 0 to 8 match no case and leave
    // the previous text in place.
    Time.timeScale=0;
    switch (cardID){
      case 0:
      postCardUI.transform.FindChild("CardText").GetComponent<UILabel>().text=LTLocalization.GetText("你找到了明信片—力量\\n(力量永久+1)").Replace("\\n","\n");
      postCardUI.transform.FindChild("CardContent").GetComponent<UILabel>().text=LTLocalization.GetText("保持勇敢，保持强壮—KING");
      break;
      case 1:
      postCardUI.transform.FindChild("CardText").GetComponent<UILabel>().text=LTLocalization.GetText("你找到了明信片—敏捷\\n(敏捷永久+1)").Replace("\\n","\n");
      postCardUI.transform.FindChild("CardContent").GetComponent<UILabel>().text=LTLocalization.GetText("伟大尊贵的国家部长 查比尔 私人收藏");
      break;
      case 2:
      postCardUI.transform.FindChild("CardText").GetComponent<UILabel>().text=LTLocalization.GetText("你找到了明信片—智力\\n(智力永久+1)").Replace("\\n","\n");
      postCardUI.transform.FindChild("CardContent").GetComponent<UILabel>().text=LTLocalization.GetText("嘿 麦克 我发财了！我发财了！");
      break;
      case 3:
      postCardUI.transform.FindChild("CardText").GetComponent<UILabel>().text=LTLocalization.GetText("你找到了明信片—体质\\n(体质永久+1)").Replace("\\n","\n");
      postCardUI.transform.FindChild("CardContent").GetComponent<UILabel>().text=LTLocalization.GetText("天将降大任于是人也");
      break;
      case 4:
      postCardUI.transform.FindChild("CardText").GetComponent<UILabel>().text=LTLocalization.GetText("你找到了明信片—技能点\\n(技能点永久+1)").Replace("\\n","\n");
      postCardUI.transform.FindChild("CardContent").GetComponent<UILabel>().text=LTLocalization.GetText("兄弟，还在那个小破村子教书吗？换个工作吧");
      break;
      case 5:
      postCardUI.transform.FindChild("CardText").GetComponent<UILabel>().text=LTLocalization.GetText("你找到了明信片—生命\\n(生命上限永久+10)").Replace("\\n","\n");
      postCardUI.transform.FindChild("CardContent").GetComponent<UILabel>().text=LTLocalization.GetText("战利品00249号 来自一对母女 也许可以换点钱");
      break;
      case 6:
      postCardUI.transform.FindChild("CardText").GetComponent<UILabel>().text=LTLocalization.GetText("你找到了明信片—速度\\n(速度永久+5%)").Replace("\\n","\n");
      postCardUI.transform.FindChild("CardContent").GetComponent<UILabel>().text=LTLocalization.GetText("速度再快也躲不过死亡啊，我的朋友");
      break;
      case 7:
      postCardUI.transform.FindChild("CardText").GetComponent<UILabel>().text=LTLocalization.GetText("你找到了明信片—护甲\\n(护甲永久+1)").Replace("\\n","\n");
      postCardUI.transform.FindChild("CardContent").GetComponent<UILabel>().text=LTLocalization.GetText("孤立无援时才会明白护甲的可靠之处");
      break;
      case 8:
      postCardUI.transform.FindChild("CardText").GetComponent<UILabel>().text=LTLocalization.GetText("你找到了明信片—伤害\\n(伤害永久+1)").Replace("\\n","\n");
      postCardUI.transform.FindChild("CardContent").GetComponent<UILabel>().text=LTLocalization.GetText("杀戮之潮将近，学会习惯血腥味吧");
      break;
    }
  }
  
  public void GetPostCard(int cardID){
    if (startJob=="邮差"){
      player.GetComponent<Player>().AddBuff(14,60.0f);
    }
    // cardID arrives negative and maps to an index as -cardID-10. For example, -10 gives card 0
    // and -18 gives card 8. The PlayerPrefs flag is written before the duplicate check, so it is
    // set even for a repeat.
    PlayerPrefs.SetInt("Postcard"+(-cardID-10).ToString(),1);
    // Only the first pickup of a card shows it and applies its permanent stat bonus; repeats just
    // make the player talk.
    if(!player.GetComponent<Player>().postCard[-cardID-10]){
      NGUITools.PlaySound(Resources.Load("Sound/Shock") as AudioClip);
      ShowPostCard(-cardID-10);
      // The card is marked as owned before the bonus switch, so a repeat call cannot apply the
      // stat twice.
      player.GetComponent<Player>().postCard[-cardID-10]=true;
      switch (-cardID-10){
        case 0:
        player.GetComponent<Player>().str+=1;
        break;
        case 1:
        player.GetComponent<Player>().agl+=1;
        break;
        case 2:
        player.GetComponent<Player>().inte+=1;
        break;
        case 3:
        player.GetComponent<Player>().con+=1;
        break;
        case 4:
        player.GetComponent<Player>().skillPoint+=1;
        break;
        case 5:
        player.GetComponent<Player>().maxHpSpeAdd+=10f;
        break;
        case 6:
        player.GetComponent<Player>().speed+=0.05f;
        break;
        case 7:
        player.GetComponent<Player>().minDefence+=1;
        player.GetComponent<Player>().maxDefence+=1;
        break;
        case 8:
        player.GetComponent<Player>().minAttack+=1;
        player.GetComponent<Player>().maxAttack+=1;
        break;
      }
      bool cardMissing=false;
      // Any card still missing blocks the achievement. Once all entries in postCard are true,
      // "ach_GetAllPostCard" is saved as 1.
      for (int i=0;i<player.GetComponent<Player>().postCard.Length;i++){
        if (!player.GetComponent<Player>().postCard[i]){
          cardMissing=true;
          break;
        }
      }
      if (cardMissing==false){
        PlayerPrefs.SetInt("ach_GetAllPostCard",1);
      }
    }
    else{
      player.GetComponent<Player>().PlayerTalk("已经收集过这张明信片了啊");
    }
  }
  private void BigEventCreated0(){
    // Builds the event at backGroundNext[0] from eventPrefabData[5]. Three NPCs from
    // NPCPrefabData[6] are scattered around it, and an extra item is added when its PlayerPrefs
    // flag is unset.
    GameObject Building=NGUITools.AddChild(backGroundNext[0],GetEventPrefab(eventPrefabData[5].eventName,false));
    Building.transform.localPosition=new Vector3(0f,eventPrefabData[5].yPos,0f);
    for (int i=0;i<3;i++){
      GameObject go=NGUITools.AddChild(backGroundNext[0],GetEventPrefab(NPCPrefabData[6].eventName,false));
      // Each NPC's x is random within one building width on either side of the building's x. For
      // example, a width of 200 at x 50 gives a range of -150 to 250.
      go.transform.localPosition=new Vector3(Random.Range(-1f*Building.GetComponent<UISprite>().width,1f*Building.GetComponent<UISprite>().width)+Building.transform.localPosition.x,NPCPrefabData[6].yPos,0);
      // NPCZorder gives each new NPC a slightly smaller z, so later spawns are drawn in a distinct
      // depth order.
      go.transform.localPosition+= new Vector3(0f,0f,NPCZorder);
      NPCZorder-=0.01f;
      // Wraps back once it reaches -1; repeated subtraction of 0.01 need not land on -1 exactly.
      if (NPCZorder<=-1f){
        NPCZorder=-0.01f;
      }
    }
    if (PlayerPrefs.GetInt("mooncake0")==0){
      // The item is added under the building's parent, one UISprite depth above the building, and
      // offset by (70, -10) from it.
      GameObject go=NGUITools.AddChild(Building.transform.parent.gameObject,mooncakePrefab);
      go.GetComponent<UISprite>().depth=Building.GetComponent<UISprite>().depth+1;
      go.GetComponent<UISprite>().transform.localPosition=Building.transform.localPosition+new Vector3(70,-10,0);
    }
  }
  
  private void BigEventCreated1(){
  }
  
  private void BigEventCreated2(){
  }
  
  private void ShowLeaveButton(){
    leaveButton.SetActive(true);
    leaveButton.GetComponent<TweenScale>().PlayForward();
    leaveButton.GetComponent<Collider>().enabled=true;
    // Setting noLeave makes EndFighting skip re-showing the leave button.
    noLeave=true;
  }
  private void EatDeserter(){
    // The third argument matches the name of FinifshEatDeserter; keep the two in step if either is
    // renamed. The same applies to the other deserter actions below.
    StartDoingStuff("吃零食",1.5f,"FinifshEatDeserter");
    player.GetComponent<Player>().PlayerTalk("好吃好吃！再拿几包薯片~");
  }
  private void FinifshEatDeserter(){
    // Runs once the eating action finishes and applies its stat changes, a 60-second buff and the
    // reaction line.
    player.GetComponent<Player>().ChangeState(0,-15f);
    player.GetComponent<Player>().ChangeState(1,-20f);        
    player.GetComponent<Player>().ChangeState(2,10f);
    player.GetComponent<Player>().AddBuff(22,60f);
    player.GetComponent<Player>().PlayerTalk("味道怎么这么奇怪。。呕");
  }
  private void DrinkDeserter(){
    StartDoingStuff("喝饮料",1.5f,"FinifshDrinkDeserter");
    player.GetComponent<Player>().PlayerTalk("这个可乐被谁拧开过？管它呢，喝喝喝");
  }
  private void FinifshDrinkDeserter(){
    player.GetComponent<Player>().ChangeState(0,-15f);
    player.GetComponent<Player>().ChangeState(1,-20f);        
    player.GetComponent<Player>().ChangeState(3,10f);
    player.GetComponent<Player>().AddBuff(29,60f);
    player.GetComponent<Player>().PlayerTalk("好晕，两眼模糊了");
  }
  private void SleepDeserter(){
    StartDoingStuff("睡觉",3f,"FinifshSleepDeserter");
    player.GetComponent<Player>().PlayerTalk("好久没睡这么干净的床铺了，得好好休息一下");
  }
  private void FinifshSleepDeserter(){
    // The 30 passed to ChangeState is also shown by the hard-coded "-30" damage text below; change
    // both together.
    player.GetComponent<Player>().ChangeState(0,-30f);
    player.GetComponent<Player>().AddBuff(18,60f);
    // The blood, the two hit voices and the hit sound are picked at random. Random.Range on ints
    // excludes its upper bound, so the sound index is 0 to 2.
    CreateBlood(3,player,player.GetComponent<Player>().skeletonAnimation.GetComponent<SkeletonUtility>().boneRoot);
    NGUITools.PlaySound(defaultMaleHitSound[Random.Range(0, defaultMaleHitSound.Length)]);
    NGUITools.PlaySound(defaultMaleHitSound[Random.Range(0, defaultMaleHitSound.Length)]);
    NGUITools.PlaySound(Resources.Load("Sound/AtkHit"+Random.Range(0,3).ToString()) as AudioClip);
    GameObject damageText=NGUITools.AddChild(forGroundPanel,damageTextPrefab);
    damageText.transform.position=player.transform.position+new Vector3(0f,damageUIOffset,0f);
    damageText.GetComponent<UILabel>().text="-30";
    damageText.GetComponent<UILabel>().color=Color.red;
    damageText.GetComponent<TweenScale>().to=new Vector3(1.5f,1.5f,1.5f);
    player.GetComponent<Player>().PlayerTalk("竟然趁我睡觉偷袭！");
    // FightDeserter must run before the NPCSpeak lookup, because it creates and names the
    // "deserterleader" object that GameObject.Find looks for.
    FightDeserter();
    NPCSpeak("哈哈，蠢货上当了吧！",GameObject.Find("deserterleader"));
  }
  private void ListenDeserter(){
    StartDoingStuff("偷听",1.5f,"FinifshListenDeserter");
    player.GetComponent<Player>().PlayerTalk("最好先听听看他们在说什么");
  }
  private void FinifshListenDeserter(){
    // Success depends on CanSuccess. On failure nothing changes, so the player can try again.
    if (CanSuccess()){
      player.GetComponent<Player>().PlayerTalk("竟然在商量趁我睡觉时偷袭我！");
      FightDeserter();
      NPCSpeak("计划暴露了?哈哈可惜你还是难逃一死！",GameObject.Find("deserterleader"));
    }
    else{
      player.GetComponent<Player>().PlayerTalk("他们声音好轻啊，啥也听不见");
    }
  }
  
  private void FightDeserter(){
    // Spawns three enemies under the event's parent, at 120, 198 and 276 to the right of the
    // player. Subtracting the parent's x turns the player's position into the parent's local
    // space.
    GameObject fighter=NGUITools.AddChild(nowEventObject.transform.parent.gameObject,Resources.Load("DeserterFighter") as GameObject);
    fighter.transform.localPosition=new Vector3(player.transform.localPosition.x+120f-nowEventObject.transform.parent.localPosition.x,-160f,-0.98f);
    // Only the first fighter is engaged: it gets state -1, loses its Rigidbody and is passed to
    // StartFighting. The other two are placed and named only.
    fighter.GetComponent<NPC>().state=-1;
    GameObject.Destroy(fighter.GetComponent<Rigidbody>());
    StartFighting(fighter);
    DeactiveEventButton();
    fighter.name="deserterfighter1";
    fighter=NGUITools.AddChild(nowEventObject.transform.parent.gameObject,Resources.Load("DeserterFighter") as GameObject);
    fighter.transform.localPosition=new Vector3(player.transform.localPosition.x+198f-nowEventObject.transform.parent.localPosition.x,-160f,-0.98f);
    fighter.name="deserterfighter2";
    fighter=NGUITools.AddChild(nowEventObject.transform.parent.gameObject,Resources.Load("DeserterLeader") as GameObject);
    fighter.transform.localPosition=new Vector3(player.transform.localPosition.x+276f-nowEventObject.transform.parent.localPosition.x,-160f,-0.99f);
    fighter.name="deserterleader";
    // Cleared last, because every spawn above reads nowEventObject.transform.parent.
    nowEventObject=null;
  }
  
  private void DestroyDeserter(){
    Destroy(GameObject.Find("Deserter1"));
    Destroy(GameObject.Find("Deserter2"));
    Destroy(GameObject.Find("Deserter3"));
  }
  
  
  private void DeserterLeaderTalkEnd(){
    // Replaces the event's choices with four new ones. Each callSpeFuc string names a handler
    // method, such as those just below.
    nowEventObject.GetComponent<EventPointData>().eventChoices=new EventChoice[4];
    for (int i=0;i<4;i++){
      nowEventObject.GetComponent<EventPointData>().eventChoices[i]=new EventChoice();
    }
    nowEventObject.GetComponent<EventPointData>().eventChoices[0].choiceText=LTLocalization.GetText("交谈");
    nowEventObject.GetComponent<EventPointData>().eventChoices[0].callSpeFuc="TalkNPC";
    nowEventObject.GetComponent<EventPointData>().eventChoices[1].choiceText=LTLocalization.GetText("饶他一命");
    nowEventObject.GetComponent<EventPointData>().eventChoices[1].callSpeFuc="ForgiveDeserterLeader";
    nowEventObject.GetComponent<EventPointData>().eventChoices[2].choiceText=LTLocalization.GetText("继续攻击");
    nowEventObject.GetComponent<EventPointData>().eventChoices[2].callSpeFuc="FightDeserterLeader";
    nowEventObject.GetComponent<EventPointData>().eventChoices[3].choiceText=LTLocalization.GetText("观察");
    nowEventObject.GetComponent<EventPointData>().eventChoices[3].callSpeFuc="WatchDeserterLeader";
    // The observe choice can be used three times. It has a base chance of 30, tied to the inte
    // attribute with a rate of 4, for whatever success check reads these fields.
    nowEventObject.GetComponent<EventPointData>().eventChoices[3].leftTimes=3;
    nowEventObject.GetComponent<EventPointData>().eventChoices[3].nowLeftTimes=3;
    nowEventObject.GetComponent<EventPointData>().eventChoices[3].baseChance=30;
    nowEventObject.GetComponent<EventPointData>().eventChoices[3].effectAttri=Attributes.inte;
    nowEventObject.GetComponent<EventPointData>().eventChoices[3].effectRate=4;
    // The menu is refreshed first and the description label is set after it.
    RefreshSpeMenu();
    speName.transform.FindChild("EventDescribe").GetComponent<UILabel>().text=LTLocalization.GetText("他一边流泪，一边拼命磕头求饶，似乎已经真的幡然悔悟了");
  }
  
  private void ForgiveDeserterLeader(){
    // The 20 here matches the "-20" damage text below; keep them equal.
    player.GetComponent<Player>().ChangeState(0,-20f);
    player.GetComponent<Player>().AddBuff(18,30f);
    CreateBlood(3,player,player.GetComponent<Player>().skeletonAnimation.GetComponent<SkeletonUtility>().boneRoot);
    NGUITools.PlaySound(defaultMaleHitSound[Random.Range(0, defaultMaleHitSound.Length)]);
    NGUITools.PlaySound(defaultMaleHitSound[Random.Range(0, defaultMaleHitSound.Length)]);
    NGUITools.PlaySound(Resources.Load("Sound/AtkHit"+Random.Range(0,3).ToString()) as AudioClip);
    GameObject damageText=NGUITools.AddChild(forGroundPanel,damageTextPrefab);
    damageText.transform.position=player.transform.position+new Vector3(0f,damageUIOffset,0f);
    damageText.GetComponent<UILabel>().text="-20";
    damageText.GetComponent<UILabel>().color=Color.red;
    damageText.GetComponent<TweenScale>().to=new Vector3(1.5f,1.5f,1.5f);
    // FightNPC runs before NPCSpeak, so the line is spoken once the fight has begun.
    FightNPC();
    player.GetComponent<Player>().PlayerTalk("竟然偷袭我！");
    NPCSpeak("蠢货又上当啦！受死吧");
  }
  private void FightDeserterLeader(){
    FightNPC();
    NPCSpeak("真是找死！！！");
  }
  private void WatchDeserterLeader(){
    // Only the description text changes. Observing does not affect the other choices.
    if (CanSuccess()){
      speName.transform.FindChild("EventDescribe").GetComponent<UILabel>().text=LTLocalization.GetText("你观察了他一下，发现他的左手藏在背后，似乎偷偷握着什么东西");      
    }
    else{
      speName.transform.FindChild("EventDescribe").GetComponent<UILabel>().text=LTLocalization.GetText("你观察了他一下，并没有发现什么异样");
    }
  }
  
  private void GetSupply0(){
    // Every supply item is spawned at the current event's position, so nowEventObject must be set
    // when these run.
    player.GetComponent<Player>().GetItem(200,nowEventObject.transform.position);
  }
  
  private void CallRate(){
    this.GetComponent<RateManager>().StartAskForRate();
  }
  private void GetSupply1(){
    player.GetComponent<Player>().GetItem(224,nowEventObject.transform.position);
    player.GetComponent<Player>().GetItem(225,nowEventObject.transform.position);
    player.GetComponent<Player>().GetItem(223,nowEventObject.transform.position);
    player.GetComponent<Player>().GetItem(232,nowEventObject.transform.position);
    player.GetComponent<Player>().GetItem(222,nowEventObject.transform.position);
  }
  private void GetSupply2(){
    int[] suppliesID=new int[]{2,4,5,6,7,26,27,28,29,30};
    // Picks one of the ten IDs with equal chance. The index runs from 0 to 9 because the int
    // Random.Range excludes its upper bound.
    player.GetComponent<Player>().GetItem(suppliesID[Random.Range(0, suppliesID.Length)],nowEventObject.transform.position);
  }
  private void GetSupply3(){
    player.GetComponent<Player>().GetItem(238,nowEventObject.transform.position);
    player.GetComponent<Player>().GetItem(239,nowEventObject.transform.position);
    player.GetComponent<Player>().GetItem(240,nowEventObject.transform.position);
    player.GetComponent<Player>().AddBuff(15,180f);
  }
  private void GameEndFuc(){
    endGameUI.SetActive(true);
    GameObject endGameObject=new GameObject("EndGameFinished");
    endGameObject.AddComponent<GameEndString>();
    string difficultyString=string.Empty;
    // gameDifficulty 0 and 1 get their own labels; any other value falls through to the third
    // label.
    if (gameDifficulty==0){
      difficultyString="普通";
    }
    else if(gameDifficulty==1){
      difficultyString="困难";
    }
    else{
      difficultyString="地狱";
    }
    // Builds the end summary from the localized difficulty, level, day and infamy. It is stored on
    // a separate object so it can be read after the scene changes.
    endGameObject.GetComponent<GameEndString>().gameEndString=LTLocalization.GetText(difficultyString)+" "+LTLocalization.GetText("通关统计")+"\n\n"+LTLocalization.GetText("最终等级")+": "+player.GetComponent<Player>().level.ToString()+"\n"+LTLocalization.GetText("最终天数")+": "+day.ToString()+"\n"+LTLocalization.GetText("最终恶名")+": "+infamy.ToString();
    // Kept across scene loads so the summary is still there after this scene is unloaded.
    DontDestroyOnLoad(endGameObject);
    // The BGM object is moved up to its parent's grandparent before DontDestroyOnLoad. Unity keeps
    // only root objects this way, so the music can go on past the scene change.
    base.GetComponent<BGMController>().gameBGM.gameObject.transform.parent=base.GetComponent<BGMController>().gameBGM.gameObject.transform.parent.parent.parent;
    DontDestroyOnLoad(base.GetComponent<BGMController>().gameBGM.gameObject);
  }
}
