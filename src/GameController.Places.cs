/*
 * Handles the player's actions at map event points: scavenging, begging, stealing, resting,
 * crossing bridges and getting past locked doors. Most actions come in pairs. A starter calls
 * StartDoingStuff with a label, a duration and the name of its Finish method as a string, then
 * speaks a line. The Finish method settles the outcome. Finish methods usually roll CanSuccess,
 * grant items at nowEventObject's position through GetRandomItemID or fixed IDs, and adjust player
 * state, the shared infamy field or achievement counters in PlayerPrefs. The safe puzzle instead
 * hands control to findMathUI, which is given OpenSafe and LoseTryOpenSafe by name as its win and
 * lose callbacks.
 */
using UnityEngine;

public partial class GameController : MonoBehaviour {

	#region 任务事件
	/// <summary>
	/// 完成乞讨
	/// </summary>
	void FinishBegStall(){
		//成功
		if (CanSuccess () ){

			player.GetComponent<Player>().PlayerTalk("遇到好心人了啊");
			//获得材料
			int[] foodsID = new int[]{201,203,204,205,209,211,214,216,218,219,220,228,229};
			// Random.Range(0, Length) never returns Length, so every entry of foodsID can be
			// picked and the index stays in bounds.
			player.GetComponent<Player>().GetItem(foodsID[Random.Range(0,foodsID.Length)],this.nowEventObject.transform.position);
			// The job bonus is a second chance: || short-circuits, so the Random.value < 0.25 roll
			// only runs when CanSuccess(0.5f) fails. Either way, at most one extra item is given.
			if(CanSuccess(0.5f) || (startJob == "乞丐" && Random.value < 0.25f)){
				player.GetComponent<Player>().GetItem(foodsID[Random.Range(0,foodsID.Length)],this.nowEventObject.transform.position);
			}
			// Worked numbers: a non-beggar gets ChangeState(1, -15) on success and -20 on failure;
			// a 乞丐 gets 0 and -5.
			player.GetComponent<Player>().ChangeState(1,startJob != "乞丐"?-15:0);


		}
		//失败则降低状态
		else{
			player.GetComponent<Player>().PlayerTalk("哎，没人施以援手");
			player.GetComponent<Player>().ChangeState(1,startJob != "乞丐"?-20:-5);
		}
	}

	void StealNewHouse(){
		// The third argument must match the FinishStealNewHouse method name exactly, so the string
		// and the method are renamed together; the same pairing holds for every StartDoingStuff
		// call below.
		this.StartDoingStuff ("偷窃", 2, "FinishStealNewHouse");
		player.GetComponent<Player>().PlayerTalk("找个机会潜入进去");
	}

	/// <summary>
	/// On success, one or two weapon, food or part items are granted (GetRandomItemID with 5 and
	/// 40), state 1 drops and infamy rises. On failure, state 1 drops less and infamy still rises.
	/// Either way, the 窃贼 job trades a smaller state loss for more infamy.
	/// </summary>
	void FinishStealNewHouse(){
		//成功
		if (CanSuccess () ){
			player.GetComponent<Player>().PlayerTalk("嘿嘿，得手了");

			player.GetComponent<Player>().GetItem(GetRandomItemID((TypeLimit.weaponType|TypeLimit.foodType|TypeLimit.partType),5,40),this.nowEventObject.transform.position);
			
			if(CanSuccess(0.5f) || (startJob == "窃贼" && Random.value < 0.25f)){
				player.GetComponent<Player>().GetItem(GetRandomItemID((TypeLimit.weaponType|TypeLimit.foodType|TypeLimit.partType),5,40),this.nowEventObject.transform.position);
			}
			// Example: on success a non-thief gets -20 to state 1 and +3 infamy, while a 窃贼 gets
			// -3 and +5. On failure the pairs are -10/+1 and -5/+2.
			player.GetComponent<Player>().ChangeState(1,startJob != "窃贼"?-20:-3);
			// HasKey guards the read, so the first successful theft stores 1. The gas station,
			// rice and wood thefts increment the same ach_StealTime key, so it counts all four
			// kinds of successful theft.
			PlayerPrefs.SetInt("ach_StealTime",(PlayerPrefs.HasKey("ach_StealTime")?PlayerPrefs.GetInt("ach_StealTime"):0)+1);
			if(startJob != "窃贼"){
				infamy += 3;
			}
			else{
				infamy += 5;
			}
		}
		//失败则降低状态
		else{
			player.GetComponent<Player>().PlayerTalk("差点被发现，再找机会吧");
			player.GetComponent<Player>().ChangeState(1,startJob != "窃贼"?-10:-5);
			if(startJob != "窃贼"){
				infamy += 1;
			}
			else{
				infamy += 2;
			}

		}
	}

	/// <summary>
	/// 乞讨
	/// </summary>
	void BegNewHouse(){
		this.StartDoingStuff ("乞讨", 2, "FinishBegNewHouse");
		player.GetComponent<Player>().PlayerTalk("行行好吧");
		// Random.Range(0, Length) keeps the index in range, but defaultMaleMeetSound needs at
		// least one clip or the index throws.
		NGUITools.PlaySound (defaultMaleMeetSound[Random.Range(0,defaultMaleMeetSound.Length)]);
	}
	
	void FinishBegNewHouse(){
		//成功
		if (CanSuccess () ){
			player.GetComponent<Player>().PlayerTalk("遇到好心人了啊");
			// Loot here draws food and part types with 0 and 30, and the extra item's base roll is
			// CanSuccess(0.6f) rather than the stall's 0.5f.
			player.GetComponent<Player>().GetItem(GetRandomItemID((TypeLimit.foodType|TypeLimit.partType),0,30),this.nowEventObject.transform.position);
			if(CanSuccess(0.6f) || (startJob == "乞丐" && Random.value < 0.25f)){
				player.GetComponent<Player>().GetItem(GetRandomItemID((TypeLimit.foodType|TypeLimit.partType),0,30),this.nowEventObject.transform.position);
			}
			player.GetComponent<Player>().ChangeState(1,startJob != "乞丐"?-15:0);
		}
		//失败则降低状态
		else{
			player.GetComponent<Player>().PlayerTalk("哎，没人施以援手");
			player.GetComponent<Player>().ChangeState(1,startJob != "乞丐"?-20:-5);
		}
	}

	/// <summary>
	/// 借宿
	/// </summary>
	void RestNewHouse(){
		this.StartDoingStuff ("借宿", 1, "FinishRestNewHouse");
		player.GetComponent<Player>().PlayerTalk("请问，可以借个房间休息一下吗");
	}

	/// <summary>
	/// Success gives the same recovery as FinishRestBedroom (+30 to states 0 and 1, buff 24 for 90)
	/// and bumps ach_LendSleepTime; a refusal costs 10 of state 1.
	/// </summary>
	void FinishRestNewHouse(){
		//成功
		if (CanSuccess () ){
			player.GetComponent<Player>().PlayerTalk("太感谢了!");
			player.GetComponent<Player>().ChangeState(0,30f);
			player.GetComponent<Player>().ChangeState(1,30f);
			player.GetComponent<Player>().AddBuff (24,90);
			PlayerPrefs.SetInt("ach_LendSleepTime",(PlayerPrefs.HasKey("ach_LendSleepTime")?PlayerPrefs.GetInt("ach_LendSleepTime"):0)+1);

		}
		//失败则降低状态
		else{
			player.GetComponent<Player>().PlayerTalk("被拒绝了啊，虽然并不意外");
			player.GetComponent<Player>().ChangeState(1,-10);
		}
	}

	/// <summary>
	/// 领取救济
	/// </summary>
	void GetReliefStation(){
		this.StartDoingStuff ("领取救济", 1, "FinishGetReliefStation");
		player.GetComponent<Player>().PlayerTalk("是在这里领取救济吧");
	}

	void FinishGetReliefStation(){
		// No CanSuccess roll here, so the relief always pays out. The int overload of Random.Range
		// excludes its upper bound, so getNum is 1, 2 or 3 items.
		player.GetComponent<Player>().PlayerTalk("收到了一些补给");
		int getNum = Random.Range(1,4);
		for(int i =0;i<getNum;i++)
			player.GetComponent<Player>().GetItem(GetRandomItemID((TypeLimit.foodType|TypeLimit.partType),0,20),this.nowEventObject.transform.position);
	}

	#region 加油站
	void StealGasStation(){
		this.StartDoingStuff ("偷窃", 2, "FinishStealGasStation");
		player.GetComponent<Player>().PlayerTalk("装成顾客混进去好了");
	}
	
	/// <summary>
	/// Same job, state, infamy and counter rules as FinishStealNewHouse, but loot is part type only
	/// (11, 30) and the extra item's roll is CanSuccess(0.6f).
	/// </summary>
	void FinishStealGasStation(){
		//成功
		if (CanSuccess () ){
			player.GetComponent<Player>().PlayerTalk("嘿嘿，得手了");
			player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.partType,11,30),this.nowEventObject.transform.position);
			if(CanSuccess(0.6f) || (startJob == "窃贼" && Random.value < 0.25f)){
				player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.partType,11,30),this.nowEventObject.transform.position);
			}
			player.GetComponent<Player>().ChangeState(1,startJob != "窃贼"?-20:-3);
			PlayerPrefs.SetInt("ach_StealTime",(PlayerPrefs.HasKey("ach_StealTime")?PlayerPrefs.GetInt("ach_StealTime"):0)+1);
			if(startJob != "窃贼"){
				infamy += 3;
			}
			else{
				infamy += 5;
			}
		}
		//失败则降低状态
		else{
			player.GetComponent<Player>().PlayerTalk("差点被发现，再找机会吧");
			player.GetComponent<Player>().ChangeState(1,startJob != "窃贼"?-10:-5);
			if(startJob != "窃贼"){
				infamy += 1;
			}
			else{
				infamy += 2;
			}
			
		}
	}
	
	/// <summary>
	/// 乞讨
	/// </summary>
	void BegGasStation(){
		this.StartDoingStuff ("乞讨", 2, "FinishBegGasStation");
		player.GetComponent<Player>().PlayerTalk("有废弃零件吗?");
		NGUITools.PlaySound (defaultMaleMeetSound[Random.Range(0,defaultMaleMeetSound.Length)]);
	}
	
	/// <summary>
	/// Mirrors FinishBegNewHouse's state changes with part-only loot (11, 30).
	/// </summary>
	void FinishBegGasStation(){
		//成功
		if (CanSuccess () ){
			player.GetComponent<Player>().PlayerTalk("遇到好心人了啊");
			player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.partType,11,30),this.nowEventObject.transform.position);
			if(CanSuccess(0.6f) || (startJob == "乞丐" && Random.value < 0.25f)){
				player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.partType,11,30),this.nowEventObject.transform.position);
			}
			player.GetComponent<Player>().ChangeState(1,startJob != "乞丐"?-15:0);
		}
		//失败则降低状态
		else{
			player.GetComponent<Player>().PlayerTalk("哎，没人施以援手");
			player.GetComponent<Player>().ChangeState(1,startJob != "乞丐"?-20:-5);
		}
	}
	#endregion

	#region 墓地
	/// <summary>
	/// 挖掘墓地
	/// </summary>
	void DigGraveyard(){
		this.StartDoingStuff ("挖掘", 3, "FinishDigGraveyard");
		player.GetComponent<Player>().PlayerTalk("反正他们也用不上了");
	}
	/// <summary>
	/// Unlike theft and begging, digging has no job bonus and no cost on success; only failure
	/// lowers state 1, by 5.
	/// </summary>
	void FinishDigGraveyard(){
		if(CanSuccess()){
			player.GetComponent<Player>().PlayerTalk("挖开了！看看里面有什么");
			player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.weaponType|TypeLimit.partType,11,50),this.nowEventObject.transform.position);
			if(CanSuccess(0.6f)){
				player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.weaponType|TypeLimit.partType,11,50),this.nowEventObject.transform.position);
			}
		}else{
			player.GetComponent<Player>().PlayerTalk("不行不行，实在挖不动了");
			player.GetComponent<Player>().ChangeState(1,-5f);
		}
	}
	#endregion

	#region 肯德基

	void SearchFood(){
		this.StartDoingStuff ("收集食物", 2, "FinishSearchFood");
		player.GetComponent<Player>().PlayerTalk("里面应该有不少吃的");
	}

	void FinishSearchFood(){
		if(CanSuccess()){
			player.GetComponent<Player>().PlayerTalk("恩，收集了一些食物");
			// Food-only loot with 10 and 35; the extra item needs CanSuccess(0.5f).
			player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.foodType,10,35),this.nowEventObject.transform.position);
			if(CanSuccess(0.5f)){
				player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.foodType,10,35),this.nowEventObject.transform.position);
			}
		}else{
			player.GetComponent<Player>().PlayerTalk("咦，他们把食物放哪儿了?");
			player.GetComponent<Player>().ChangeState(1,-5f);
		}
	}
	#endregion

	#region 偶像厂

	void CutClothes(){
		this.StartDoingStuff ("剪裁", 1.5f, "FinishCutClothes");
		player.GetComponent<Player>().PlayerTalk("可以剪裁出一些布料备用");
	}

	void FinishCutClothes(){
		if(CanSuccess()){
			player.GetComponent<Player>().PlayerTalk("恩，这个尺寸正好合适");
			// A fixed item, 408, rather than a random draw; a second copy needs CanSuccess(0.7f).
			player.GetComponent<Player>().GetItem(408,this.nowEventObject.transform.position);
			if(CanSuccess(0.7f)){
				player.GetComponent<Player>().GetItem(408,this.nowEventObject.transform.position);
			}
		}else{
			player.GetComponent<Player>().PlayerTalk("全剪成碎片了呀");
			player.GetComponent<Player>().ChangeState(1,-5f);
		}
	}
	#endregion
	#region 派出所

	void TryOpenSafe(){
		// The puzzle opens only when findMathUI is inactive, so repeated clicks while it is shown
		// do nothing. ResetToBeginning before PlayForward makes the panel tween in from its start
		// every time.
		if(!this.findMathUI.gameObject.activeInHierarchy){
			this.findMathUI.gameObject.SetActive(true);
			this.findMathUI.GetComponent<TweenPosition>().ResetToBeginning();
			this.findMathUI.GetComponent<TweenPosition>().PlayForward();
			// The callbacks are method names as strings, so OpenSafe and LoseTryOpenSafe must keep
			// these exact names.
			this.findMathUI.winCallFuc = "OpenSafe";
			this.findMathUI.loseCallFuc = "LoseTryOpenSafe";
			this.noGoIcon.SetActive(true);
			// The leave button is locked only indoors when noLeave is false. OpenSafe and
			// LoseTryOpenSafe undo it under the same condition, so all three checks must change
			// together.
			if(this.isIndoor && !this.noLeave){
				this.leaveButton.GetComponent<Collider>().enabled = false;
				this.leaveButton.GetComponent<TweenScale>().PlayReverse();
			}
			player.GetComponent<Player>().PlayerTalk("屋主的记忆力一定很差");
		}
	}

	void LoseTryOpenSafe(){
		NGUITools.PlaySound(Resources.Load("Sound/Fail") as AudioClip);

		// A lost puzzle refunds the attempt: the first special button is re-enabled,
		// eventChoices[0].nowLeftTimes goes up by one, and its Time label is rewritten from that
		// value. Index 0 requires the safe choice to be the event point's first choice.
		this.speButton[0].GetComponent<UIButton>().isEnabled = true;
		this.nowEventObject.GetComponent<EventPointData>().eventChoices[0].nowLeftTimes++;

		this.speButton[0].transform.FindChild("Time").GetComponent<UILabel>().text = this.nowEventObject.GetComponent<EventPointData>().eventChoices[0].nowLeftTimes.ToString();
		this.noGoIcon.SetActive(false);
		if(this.isIndoor && !this.noLeave){
			this.leaveButton.GetComponent<Collider>().enabled = true;
			this.leaveButton.GetComponent<TweenScale>().PlayForward();
		}
		player.GetComponent<Player>().PlayerTalk("猜错了");
	}

	void OpenSafe(){
		// Runs when the puzzle is solved: it restores the navigation UI first, then starts the
		// 2-long 撬锁 action that ends in FinishOpenSafe.
		this.noGoIcon.SetActive(false);
		if(this.isIndoor && !this.noLeave){
			this.leaveButton.GetComponent<Collider>().enabled = true;
			this.leaveButton.GetComponent<TweenScale>().PlayForward();
		}
		this.StartDoingStuff ("撬锁", 2, "FinishOpenSafe");
		player.GetComponent<Player>().PlayerTalk("这种技术活不适合我");
	}
	
	void FinishOpenSafe(){
		// Quality starts at 1. If the player holds item 426, one is consumed before the roll and
		// 1.5f is passed instead, so the item is spent whether or not the roll succeeds.
		float quality = 1;
		if(player.GetComponent<Player>().haveItem(426)){
			quality = 1.5f;
			player.GetComponent<Player>().LostItem(426,1);
		}
		if(CanSuccess(quality)){
			player.GetComponent<Player>().PlayerTalk("居然打开了，Magic~");
			// Random.Range(2,5) yields 2 to 4 items. Both numeric arguments to GetRandomItemID
			// grow with coveredDistance: at 300 they are (int)(300/150) = 2 and 40 +
			// (int)(300/100) = 43. These items appear at the player's position, not the event
			// object's.
			int getNum = Random.Range(2,5);
			for(int i =0;i<getNum;i++)
				player.GetComponent<Player>().GetItem(GetRandomItemID((TypeLimit.weaponType|TypeLimit.foodType|TypeLimit.partType),  (int)(coveredDistance/150) ,40 + (int)(coveredDistance/100)),player.transform.position);
			// ach_LockpickSafer is shared with the two lock-pick door actions below.
			PlayerPrefs.SetInt("ach_LockpickSafer",(PlayerPrefs.HasKey("ach_LockpickSafer")?PlayerPrefs.GetInt("ach_LockpickSafer"):0)+1);

		}else{
			player.GetComponent<Player>().PlayerTalk("额，锁孔在哪儿来着");
			player.GetComponent<Player>().ChangeState(1,-5f);
		}
	}
	#endregion

	#region 桥

	void CrossBridge(){
		this.StartDoingStuff ("趟过", 4, "FinishCrossBridge");
		player.GetComponent<Player>().PlayerTalk("水流湍急，只能硬着头皮趟过去了");
	}

	void FinishCrossBridge(){
		// Wading has no CanSuccess roll. It always applies buff 28 for 50 and takes 50 from states
		// 2 and 3, then clears noGoIcon and calls GoButtonClicked.
		player.GetComponent<Player>().AddBuff(28,50);
		player.GetComponent<Player>().ChangeState(2,-50f);
		player.GetComponent<Player>().ChangeState(3,-50f);
		player.GetComponent<Player>().PlayerTalk("好累，浑身都湿透了");
		this.noGoIcon.SetActive(false);
		GoButtonClicked();
	}

	void JumpBridge(){
		this.StartDoingStuff ("跃过", 2, "FinishJumpBridge");
		player.GetComponent<Player>().PlayerTalk("如果能快速通过的话");
	}

	void FinishJumpBridge(){
		// The 25-point costs to states 2 and 3 are applied before the roll, so a failed jump still
		// pays them. Only success clears noGoIcon and calls GoButtonClicked; failure also takes 10
		// from state 1.
		player.GetComponent<Player>().ChangeState(2,-25f);
		player.GetComponent<Player>().ChangeState(3,-25f);
		if(CanSuccess()){
			player.GetComponent<Player>().PlayerTalk("跃过来了！");
			this.noGoIcon.SetActive(false);
			GoButtonClicked();
		}else{
			player.GetComponent<Player>().PlayerTalk("好险！差点掉下去");
			player.GetComponent<Player>().ChangeState(1,-10f);
		}
	}

	void RepairBridge(){
		this.StartDoingStuff ("修理", 3, "FinishRepairBridge");
		player.GetComponent<Player>().PlayerTalk("只要稍微加固一下");
	}

	void FinishRepairBridge(){
		// Same shape as FinishJumpBridge, with a 20-point cost and a duration of 3. The three
		// bridge options differ in cost: wading takes 50 and always passes, while jumping (25) and
		// repairing (20) depend on CanSuccess.
		player.GetComponent<Player>().ChangeState(2,-20f);
		player.GetComponent<Player>().ChangeState(3,-20f);
		if(CanSuccess()){
			player.GetComponent<Player>().PlayerTalk("这样就可以通行了");
			this.noGoIcon.SetActive(false);
			GoButtonClicked();
		}else{
			player.GetComponent<Player>().PlayerTalk("不行啊，还是破破烂烂的");
			player.GetComponent<Player>().ChangeState(1,-10f);
		}
	}
	#endregion

	#region 休息

	void RestBedroom(){
		this.StartDoingStuff ("休息", 3, "FinishRestBedroom");
		player.GetComponent<Player>().PlayerTalk("是时候休息一下了");
	}

	void FinishRestBedroom(){
		// The three rest spots scale together: bedroom gives +30/+30 and buff 24 for 90, barn
		// +20/+20 for 60, and bus station +10/+10 for 30. None of them rolls CanSuccess.
		player.GetComponent<Player>().ChangeState(0,30f);
		player.GetComponent<Player>().ChangeState(1,30f);
		player.GetComponent<Player>().AddBuff(24,90);
		player.GetComponent<Player>().PlayerTalk("好久没睡这么香过，可惜得上路了");
	}

	void RestBarn(){
		this.StartDoingStuff ("休息", 3, "FinishRestBarn");
		player.GetComponent<Player>().PlayerTalk("是时候休息一下了");
	}

	void FinishRestBarn(){
		player.GetComponent<Player>().ChangeState(0,20f);
		player.GetComponent<Player>().ChangeState(1,20f);
		player.GetComponent<Player>().AddBuff(24,60);
		player.GetComponent<Player>().PlayerTalk("还算暖和吧");
	}

	void RestBusstation(){
		this.StartDoingStuff ("休息", 3, "FinishRestBusstation");
		player.GetComponent<Player>().PlayerTalk("是时候休息一下了");
	}

	void FinishRestBusstation(){
		player.GetComponent<Player>().ChangeState(0,10f);
		player.GetComponent<Player>().ChangeState(1,10f);
		player.GetComponent<Player>().AddBuff(24,30);
		player.GetComponent<Player>().PlayerTalk("又冷又硬，好过打地铺就是了");
	}
	#endregion

	#region 农田

	void HarvestFarmland(){
		this.StartDoingStuff ("收割", 2, "FinishHarvestFarmland");
		player.GetComponent<Player>().PlayerTalk("自己动手，丰衣足食");
	}

	void FinishHarvestFarmland(){
		if(CanSuccess()){
			// Seven crop IDs, all of them also in FinishBegStall's food list. A failed harvest
			// still yields item 404 instead of nothing.
			int[] cropsID = new int[]{203,211,214,219,220,228,229};
			player.GetComponent<Player>().GetItem(cropsID[Random.Range(0,cropsID.Length)],this.nowEventObject.transform.position);
			if(CanSuccess(0.5f)){
				player.GetComponent<Player>().GetItem(cropsID[Random.Range(0,cropsID.Length)],this.nowEventObject.transform.position);
			}
		}else{
			player.GetComponent<Player>().PlayerTalk("割到的全是杂草，尝尝看？");
			player.GetComponent<Player>().GetItem(404,this.nowEventObject.transform.position);
		}
	}

	void TalkStraw(){
		// Runs at once with no StartDoingStuff timer. Random.Range(0,100) gives 0 to 99, so the <
		// 5 test grants buff 14 for 60 on 5 of the 100 values.
		string[] words = new string[]{"哈喽~~~我一定是疯了","你叫什么名字呀？","我们做朋友吧"};
		player.GetComponent<Player>().PlayerTalk(words[Random.Range(0,words.Length)]);
		if(Random.Range(0,100) < 5){
			player.GetComponent<Player>().AddBuff(14,60);
		}
	}

	void StealRice(){
		this.StartDoingStuff ("偷米", 1, "FinishStealRice");
		player.GetComponent<Player>().PlayerTalk("稍微拿点，应该不算偷吧");
	}

	/// <summary>
	/// Same job, state, infamy and counter rules as the other thefts, but the loot is the fixed
	/// item 229.
	/// </summary>
	void FinishStealRice(){
		//成功
		if (CanSuccess () ){
			player.GetComponent<Player>().GetItem(229,this.nowEventObject.transform.position);
			if(CanSuccess(0.6f) || (startJob == "窃贼" && Random.value < 0.25f)){
				player.GetComponent<Player>().GetItem(229,this.nowEventObject.transform.position);
			}
			player.GetComponent<Player>().ChangeState(1,startJob != "窃贼"?-20:-3);
			PlayerPrefs.SetInt("ach_StealTime",(PlayerPrefs.HasKey("ach_StealTime")?PlayerPrefs.GetInt("ach_StealTime"):0)+1);
			if(startJob != "窃贼"){
				infamy += 3;
			}
			else{
				infamy += 5;
			}
		}
		//失败则降低状态
		else{
			player.GetComponent<Player>().PlayerTalk("失败失败，再找机会吧");
			player.GetComponent<Player>().ChangeState(1,startJob != "窃贼"?-10:-5);
			if(startJob != "窃贼"){
				infamy += 1;
			}
			else{
				infamy += 2;
			}
		}
	}

	void StealWood(){
		this.StartDoingStuff ("偷柴", 1, "FinishStealWood");
		player.GetComponent<Player>().PlayerTalk("稍微拿点，应该不算偷吧");
	}

	/// <summary>
	/// Identical to FinishStealRice except that the item is 401.
	/// </summary>
	void FinishStealWood(){
		//成功
		if (CanSuccess () ){
			player.GetComponent<Player>().GetItem(401,this.nowEventObject.transform.position);
			if(CanSuccess(0.6f) || (startJob == "窃贼" && Random.value < 0.25f)){
				player.GetComponent<Player>().GetItem(401,this.nowEventObject.transform.position);
			}
			player.GetComponent<Player>().ChangeState(1,startJob != "窃贼"?-20:-3);
			PlayerPrefs.SetInt("ach_StealTime",(PlayerPrefs.HasKey("ach_StealTime")?PlayerPrefs.GetInt("ach_StealTime"):0)+1);
			if(startJob != "窃贼"){
				infamy += 3;
			}
			else{
				infamy += 5;
			}
		}
		//失败则降低状态
		else{
			player.GetComponent<Player>().PlayerTalk("失败失败，再找机会吧");
			player.GetComponent<Player>().ChangeState(1,startJob != "窃贼"?-10:-5);
			if(startJob != "窃贼"){
				infamy += 1;
			}
			else{
				infamy += 2;
			}
		}
	}
	#endregion

	/// <summary>
	/// 显示路程信息
	/// </summary>
	void ShowTotalDistance(){
		// The next-stop distance treats each world as a quarter of totalDistance. With nowWorld 0,
		// totalDistance 400 and coveredDistance 70, it shows (0 + 1) × 400 × 0.25 − 70 = 30.0.
		// "f1" prints one decimal place.
		this.speName.transform.FindChild("EventDescribe").GetComponent<UILabel>().text = LTLocalization.GetText("地图上显示") + ": \n"
			+ LTLocalization.GetText("你已经走过了") + " " + coveredDistance.ToString("f1") + LTLocalization.GetText("公里") + "\n"
			+ LTLocalization.GetText("距下一地点约") + " " + ((nowWorld + 1) * totalDistance * 0.25 - coveredDistance).ToString("f1") + LTLocalization.GetText("公里") + "\n"
			+ LTLocalization.GetText("总路程为") + " " + totalDistance.ToString("f1") + LTLocalization.GetText("公里");
	}

	#region 新镇

	void BreakDoor(){
		this.StartDoingStuff ("破坏", 1, "FinishBreakDoor");
		player.GetComponent<Player>().PlayerTalk("暴力解决吧");
	}

	/// <summary>
	/// Success enables indoorButton, calls DeactiveEventButton(false) and shows speName. Failure
	/// changes no player state.
	/// </summary>
	void FinishBreakDoor(){
		if(CanSuccess()){
			player.GetComponent<Player>().PlayerTalk("呼，可算撞开了！");
			this.indoorButton.GetComponent<UIButton>().isEnabled = true;
			this.DeactiveEventButton(false);
			this.speName.SetActive(true);
		}else{
			player.GetComponent<Player>().PlayerTalk("好坚固的门，竟然纹丝不动");
		}
	}
	
	void GoThroughWindow(){
		this.StartDoingStuff ("翻窗", 1, "FinishGoThroughWindow");
		player.GetComponent<Player>().PlayerTalk("看看能不能另辟蹊径");
	}
	
	void FinishGoThroughWindow(){
		
		if(CanSuccess()){
			player.GetComponent<Player>().PlayerTalk("吼吼，翻进去了");
			this.indoorButton.GetComponent<UIButton>().isEnabled = true;
			this.DeactiveEventButton(false);
			this.speName.SetActive(true);
		}else{
			player.GetComponent<Player>().PlayerTalk("不行不行，窗口碎玻璃太多了");
		}
	}
	
	void LockPickDoor(){
		this.StartDoingStuff ("撬锁", 1, "FinishLockPickDoor");
		player.GetComponent<Player>().PlayerTalk("主人应该不在家吧");
	}
	
	/// <summary>
	/// Same item-426 rule as FinishOpenSafe: one is consumed before the roll so that 1.5f is
	/// passed.
	/// </summary>
	void FinishLockPickDoor(){
		
		float quality = 1;
		if(player.GetComponent<Player>().haveItem(426)){
			quality = 1.5f;
			player.GetComponent<Player>().LostItem(426,1);
		}
		if(CanSuccess(quality)){
			player.GetComponent<Player>().PlayerTalk("哦！锁竟然开了，我做了什么？");
			this.indoorButton.GetComponent<UIButton>().isEnabled = true;
			this.DeactiveEventButton(false);
			this.speName.SetActive(true);
			PlayerPrefs.SetInt("ach_LockpickSafer",(PlayerPrefs.HasKey("ach_LockpickSafer")?PlayerPrefs.GetInt("ach_LockpickSafer"):0)+1);

		}else{
			player.GetComponent<Player>().PlayerTalk("咦，发卡不会断里面了吧？");
		}
	}
	#endregion

	#region 新镇-室内

	void LookRoomDoor(){
		this.StartDoingStuff ("窥探", 1, "FinishLookRoomDoor");
		player.GetComponent<Player>().PlayerTalk("似乎值得探查一下");
	}

	/// <summary>
	/// Success only sets the Door's seenThroughed flag; opened is not touched.
	/// </summary>
	void FinishLookRoomDoor(){
		if(CanSuccess()){
			player.GetComponent<Player>().PlayerTalk("得到情报了");
			this.nowEventObject.GetComponent<Door>().seenThroughed = true;
		}else{
			player.GetComponent<Player>().PlayerTalk("没有什么缝隙啊");
		}
	}
	
	void BreakRoomDoor(){
		this.StartDoingStuff ("破坏", 1, "FinishBreakRoomDoor");
		player.GetComponent<Player>().PlayerTalk("暴力解决吧");
	}
	
	/// <summary>
	/// Room doors differ from the outer doors: success sets Door.opened and hides noGoIcon instead
	/// of enabling indoorButton.
	/// </summary>
	void FinishBreakRoomDoor(){
		if(CanSuccess()){
			player.GetComponent<Player>().PlayerTalk("呼，可算撞开了！");
			this.nowEventObject.GetComponent<Door>().opened = true;
			this.noGoIcon.SetActive(false);
			this.DeactiveEventButton(false);
		}else{
			player.GetComponent<Player>().PlayerTalk("好坚固的门，竟然纹丝不动");
		}
	}
	
	void GoThroughRoomWindow(){
		// The finish name is spelled FinishGoThrougRoomWindow both here and at the method, and the
		// two spellings must stay identical.
		this.StartDoingStuff ("翻窗", 1, "FinishGoThrougRoomWindow");
		player.GetComponent<Player>().PlayerTalk("看看能不能另辟蹊径");
	}
	
	void FinishGoThrougRoomWindow(){
		if(CanSuccess()){
			player.GetComponent<Player>().PlayerTalk("吼吼，翻进去了");
			this.nowEventObject.GetComponent<Door>().opened = true;
			this.noGoIcon.SetActive(false);
			this.DeactiveEventButton(false);
		}else{
			player.GetComponent<Player>().PlayerTalk("不行不行，窗口碎玻璃太多了");
		}
	}
	
	void LockPickRoomDoor(){
		this.StartDoingStuff ("撬锁", 1, "FinishLockPickRoomDoor");
		player.GetComponent<Player>().PlayerTalk("主人应该不在家吧");
	}
	
	void FinishLockPickRoomDoor(){
		
		float quality = 1;
		if(player.GetComponent<Player>().haveItem(426)){
			quality = 1.5f;
			player.GetComponent<Player>().LostItem(426,1);
		}
		if(CanSuccess(quality)){
			player.GetComponent<Player>().PlayerTalk("哦！锁竟然开了，我做了什么？");
			this.nowEventObject.GetComponent<Door>().opened = true;
			this.noGoIcon.SetActive(false);
			this.DeactiveEventButton(false);
			PlayerPrefs.SetInt("ach_LockpickSafer",(PlayerPrefs.HasKey("ach_LockpickSafer")?PlayerPrefs.GetInt("ach_LockpickSafer"):0)+1);
		}else{
			player.GetComponent<Player>().PlayerTalk("咦，发卡不会断里面了吧？");
		}
	}
	#endregion

	#region 油库

	void SearchTank(){
		this.StartDoingStuff ("搜索", 1.5f, "FinishSearchTank");
		player.GetComponent<Player>().PlayerTalk("不会爆炸吧");
	}

	/// <summary>
	/// Searching the tank costs state 1 either way: 3 on success and 6 on failure.
	/// </summary>
	void FinishSearchTank(){
		if(CanSuccess()){
			player.GetComponent<Player>().PlayerTalk("咳咳咳！摸到东西了！");
			player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.weaponType|TypeLimit.foodType|TypeLimit.partType,5,30),this.nowEventObject.transform.position);
			if(CanSuccess(0.6f)){
				player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.weaponType|TypeLimit.foodType|TypeLimit.partType,5,30),this.nowEventObject.transform.position);
			}
			player.GetComponent<Player>().ChangeState(1,-3f);
		}else{
			player.GetComponent<Player>().PlayerTalk("咳咳咳！熏得啥都看不到！");
			player.GetComponent<Player>().ChangeState(1,-6f);
		}
	}

	void TearTank(){
		this.StartDoingStuff ("拆取", 2, "FinishTearTank");
		player.GetComponent<Player>().PlayerTalk("不会爆炸吧");
	}

	/// <summary>
	/// Part-only loot (0, 30) at a higher cost than searching: 5 on success, 10 on failure.
	/// </summary>
	void FinishTearTank(){
		if(CanSuccess()){
			player.GetComponent<Player>().PlayerTalk("咳咳咳！找到可以利用的材料了！");
			player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.partType,0,30),this.nowEventObject.transform.position);
			if(CanSuccess(0.6f)){
				player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.partType,0,30),this.nowEventObject.transform.position);
			}
			player.GetComponent<Player>().ChangeState(1,-5f);
		}else{
			player.GetComponent<Player>().PlayerTalk("咳咳咳！一无所获！");
			player.GetComponent<Player>().ChangeState(1,-10f);
		}
	}

	#endregion

	#region 火车站

	void SearchTaxi(){
		this.StartDoingStuff ("搜索", 1.5f, "FinishSearchTaxi");
		player.GetComponent<Player>().PlayerTalk("连车门都没锁");
	}
	
	/// <summary>
	/// Same loot as FinishSearchTank, but only failure costs state 1.
	/// </summary>
	void FinishSearchTaxi(){
		if(CanSuccess()){
			player.GetComponent<Player>().PlayerTalk("恩里面有些杂物");
			player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.weaponType|TypeLimit.foodType|TypeLimit.partType,5,30),this.nowEventObject.transform.position);
			if(CanSuccess(0.6f)){
				player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.weaponType|TypeLimit.foodType|TypeLimit.partType,5,30),this.nowEventObject.transform.position);
			}
		}else{
			player.GetComponent<Player>().PlayerTalk("看来已经被人搜刮过了");
			player.GetComponent<Player>().ChangeState(1,-5f);
		}
	}
	
	void TearTaxi(){
		this.StartDoingStuff ("拆取", 2, "FinishTearTaxi");
		player.GetComponent<Player>().PlayerTalk("试着拆点有用的零件");
	}
	
	void FinishTearTaxi(){
		if(CanSuccess()){
			player.GetComponent<Player>().PlayerTalk("这个看上去能派上用场");
			player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.partType,0,30),this.nowEventObject.transform.position);
			if(CanSuccess(0.6f)){
				player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.partType,0,30),this.nowEventObject.transform.position);
			}
		}else{
			player.GetComponent<Player>().PlayerTalk("没啥可用的");
			player.GetComponent<Player>().ChangeState(1,-5f);
		}
	}

	#endregion

	#region 自动贩卖销售点
	void BuyVending(){
		// Needs item 403. The item is consumed and the sound plays as the purchase starts, not in
		// FinishBuyVending.
		if(player.GetComponent<Player>().haveItem(403)){
			//场景中只显示使用硬币，事件为购买
			this.StartDoingStuff ("购买", 1, "FinishBuyVending");
			player.GetComponent<Player>().PlayerTalk("看看有啥好东西不~");
			player.GetComponent<Player>().LostItem(403,1);
			NGUITools.PlaySound(Resources.Load("Sound/buy") as AudioClip);
		}else{
			EventChoice[] eventChoice;
			
			// Without 403 nothing starts, and the current choice gets its use back. The choice
			// array comes from the active little event when the point has random little events,
			// otherwise from the point itself, and eventNum indexes it.
			if(this.nowEventObject.GetComponent<EventPointData>().maxRandomLittleEventNum>0){
				eventChoice = littleEventData[this.nowEventObject.GetComponent<EventPointData>().littleEventList[nowLittleEvent]].eventChoices;
			}else{
				eventChoice = this.nowEventObject.GetComponent<EventPointData>().eventChoices;
			}
			
			player.GetComponent<Player>().PlayerTalk("没有金属了");
			eventChoice[eventNum].nowLeftTimes ++;
		}
	}
	void FinishBuyVending(){
		player.GetComponent<Player>().PlayerTalk("买买买");
		player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.foodType|TypeLimit.partType,0,50),this.nowEventObject.transform.position);
		// No CanSuccess roll: one item is always given, and Random.Range(0f,1f) < 0.8f adds a
		// second about 80% of the time.
		if(Random.Range(0f,1f) < 0.8f){
			player.GetComponent<Player>().GetItem(GetRandomItemID(TypeLimit.foodType|TypeLimit.partType,0,50),this.nowEventObject.transform.position);
		}
	}

	void HitVending(){
		// Starts a 敲打 action of duration 1 that names FinishHitVending as its finish method.
		this.StartDoingStuff ("敲打", 1, "FinishHitVending");
		player.GetComponent<Player>().PlayerTalk("这不算破坏公物吧");
	}
	#endregion
	#endregion
}
