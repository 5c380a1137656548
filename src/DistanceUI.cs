/*
 * Draws the current world's travel progress: the player's bar, the chasing enemy's bar and the
 * event markers. Start caches the full bar width and the starting progress and spaces the markers
 * along the bar. Update then calls RefreshDistance every 5 seconds. BigMapClicked toggles the big
 * map and freezes time when opening it.
 */
using UnityEngine;

public class DistanceUI : MonoBehaviour {

	public bool distanceMapOpen;//当前地图是否打开
	public GameController gameController;//游戏控制器
	public GameObject distanceBar;//距离条
	public UILabel distancePercentText;//距离条处的百分比文本
	public UISprite[] eventMark;//事件标记
	public GameObject playerMark;//玩家标记位置
	public GameObject enemyMark;//敌人标记
	public GameObject enemyBar;//敌人的距离条
	public GameObject arrowMark;//距离条终点的横向箭头
	private int barFullWidth;//距离条的满长度
	public int barBaseWidth;//距离条的基础长度
	public GameObject bigMap;//地图
	float nextRefresh;//下次刷新
	float oldDisPer;//上次刷新的进度
	// Use this for initialization
	void Start () {
		//设置事件标记的位置
		barFullWidth =  distanceBar.GetComponent<UISprite>().width;//获取距离条满长度
		// Each world spans a quarter of totalDistance, so earlier worlds' share is subtracted;
		// e.g. total 1000, nowWorld 1, covered 400 gives walked 150 of 250, i.e. 0.6.
		float walked = gameController.coveredDistance - gameController.nowWorld * gameController.totalDistance * 0.25f;//实际走过的距离
		float totalDis = gameController.totalDistance * 0.25f;//这一关实际的总路程
		// Seeding the old progress here keeps the halfway log from firing on the first refresh
		// when the stage is already past half.
		oldDisPer = Mathf.Clamp(walked /totalDis , 0, 1); //上次刷新的路程
		for(int i = 0; i < eventMark.Length; i ++)
			eventMark[i].transform.localPosition = new Vector3(distanceBar.transform.localPosition.x + barFullWidth*(1+i)/4, eventMark[i].transform.localPosition.y,0);
	}
	
	// Update is called once per frame
	void Update () {
		//计时刷新进度条长度
		nextRefresh -= Time.deltaTime;
		// nextRefresh starts at 0, so the first refresh comes on the first frame with positive
		// deltaTime; with timeScale 0 the countdown stalls.
		if(nextRefresh < 0){
			nextRefresh = 5f;
			RefreshDistance();
		}
	}
	
	
	//刷新距离
	private void RefreshDistance(){
		float walked = gameController.coveredDistance - gameController.nowWorld * gameController.totalDistance * 0.25f;//实际走过的距离
		float totalDis = gameController.totalDistance * 0.25f;//这一关实际的总路程
		float nowPer = Mathf.Clamp(walked  / totalDis, 0, 1);
		// Logs only when progress crosses 0.5 between two refreshes, so it fires once per
		// crossing.
		if(oldDisPer < 0.5f && nowPer >= 0.5f){
			gameController.GALog1();//如果距离过半，发送log
		}
		oldDisPer = nowPer;//每5s记录一下然后更新

		// The bar never drops below barBaseWidth; base 50, full 400, progress 0.6 gives 50 + 210 =
		// 260.
		distanceBar.GetComponent<UISprite>().width = barBaseWidth + (int)((barFullWidth - barBaseWidth)*nowPer);//更新进度条
		distancePercentText.text = ((int)(nowPer*100)).ToString()  + "%"; //更新进度文本
		playerMark.transform.localPosition = new Vector3(distanceBar.transform.localPosition.x + distanceBar.GetComponent<UISprite>().width - 10, playerMark.transform.localPosition.y , 0);//更新玩家位置
		if(gameController.nowWorld < 3 && gameController.day >= gameController.enemyStartChaseDay) {//如果未通关且已开始追击
			enemyBar.SetActive(true);
			enemyMark.SetActive(true);
			float enemyWalked = gameController.enemyDistance - gameController.nowWorld * gameController.totalDistance * 0.25f;//实际走过的距离
			float enemyPer = Mathf.Clamp(enemyWalked / totalDis, 0, 1);
			enemyBar.GetComponent<UISprite>().width = barBaseWidth + (int)((barFullWidth - barBaseWidth)*enemyPer);
			enemyMark.transform.localPosition = new Vector3(enemyBar.transform.localPosition.x + enemyBar.GetComponent<UISprite>().width - 10 , enemyMark.transform.localPosition.y , 0);
		}
		else{
			enemyBar.SetActive(false);
			enemyMark.SetActive(false);
		}

		for(int i=0 ;i < eventMark.Length; i ++){
			// Subtracting nowWorld*4 turns the global event count into an index within this world;
			// count 6 in world 1 gives index 2, marking 0 and 1 done and hiding later marks.
			if(i < gameController.bigEventHappened - gameController.nowWorld*4){//如果已经完成
				eventMark[i].GetComponent<UISprite>().alpha = 1;
				eventMark[i].spriteName = "事件完成";
				eventMark[i].GetComponent<TweenScale>().enabled = false;
			}
			else if(i == gameController.bigEventHappened - gameController.nowWorld*4){//如果正在执行
				eventMark[i].GetComponent<UISprite>().alpha = 1;
				if(gameController.nowSpeEventCreated){
					eventMark[i].spriteName = "事件进行";
					eventMark[i].GetComponent<TweenScale>().enabled = true;
				}
				else{
					eventMark[i].spriteName = "进度条事件";
					eventMark[i].GetComponent<TweenScale>().enabled = false;
				}
			}
			else{
				eventMark[i].GetComponent<UISprite>().alpha = 0;
			}
		}
	}
	
	
	//大地图按钮按下切换
	public void BigMapClicked(){
		if(!bigMap.activeInHierarchy){
			bigMap.GetComponent<TweenAlpha>().ResetToBeginning();
			bigMap.GetComponent<TweenAlpha>().PlayForward();
			bigMap.SetActive(true);
			bigMap.GetComponent<BigMapController>().RefreshWorldMap();
			Time.timeScale = 0;
		}
		else{
			bigMap.SetActive(false);
			GameObject.FindGameObjectWithTag("GameController").SendMessage("StopPaperInfo");
		}
	}
}
