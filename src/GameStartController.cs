/*
 * Sets up the scene at game start and chooses between a new game and a loaded one by whether an
 * object named NewStart exists. On a new game it reads that object's NewGameData, applies the
 * level jump or cheat, job bonuses and difficulty, then destroys the object. Otherwise it loads
 * the save through GameDataManager, rebuilds buff attributes and updates progress and completion
 * counters in PlayerPrefs. It then picks an opening line. Update walks the player right until it
 * reaches playerPoint and sets GameController.going. Once startTimer has run out, it shows the
 * foreground panel, starts tutorial 10 and removes this component.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameStartController : MonoBehaviour {

    public Player player;
    public Transform playerPoint;
    public GameObject forGroundPanel;

    /// <summary>
    /// Seconds the intro lasts after Awake: 15 for a normal new game, 1 for a cheat start or a
    /// loaded game.
    /// </summary>
    public float startTimer;

    public GameObject gameTitle;
    public GameObject[] firstSkull;

    public GameObject gameEndObjects;
    public string[] playerStartTalk;

    public bool isNewStart;
    public List<string> jobNameList;
    // Use this for initialization
    void Awake()
    {
        // Ensures the farthest-world key exists before the load branch compares against it.
        if (PlayerPrefs.HasKey("farthestLv") == false)
            PlayerPrefs.SetInt("farthestLv", 0);

        // Restores normal game speed in case Time.timeScale was left at another value.
        Time.timeScale = 1;
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        forGroundPanel.SetActive(false);
        if (GameObject.Find("NewStart") != null)
        {
            // A CheatVersion pref of 1 skips the intro: the player starts at the jumped world with
            // firstGreenLandFinished already true, so autosave is allowed at once.
            if (PlayerPrefs.GetInt("CheatVersion") == 1)
            {
                JumpLevel(GameObject.Find("NewStart").GetComponent<NewGameData>().jumpLevel);
                if (GameObject.Find("NewStart").GetComponent<NewGameData>().cheatOpen == true)
                {
                    CheatStart();
                }

				startTimer = 1;
                GetComponent<GameController>().firstGreenLandFinished = true;
            }
            else
            {
                StartNewGame();
                // False blocks GameDataManager.Save until the first area is finished.
                GetComponent<GameController>().firstGreenLandFinished = false;
            }

            // Job bonuses are applied after CheatStart, so a cheat start ends with 999 plus the
            // job's bonus; job 1, for example, gives str 1000 and con 1001.
            ManagePlayerJob(GameObject.Find("NewStart").GetComponent<NewGameData>().playerJobId);
            GetComponent<GameController>().gameDifficulty = GameObject.Find("NewStart").GetComponent<NewGameData>().gameDifficulty;
            
            GetComponent<GameController>().startJob = GameObject.Find("NewStart").GetComponent<NewGameData>().playerJobName;
            GetComponent<GameController>().jobSkillDescribe = GameObject.Find("NewStart").GetComponent<NewGameData>().playerJobDescribe;
            // NewStart is destroyed only after every NewGameData value has been read; a read moved
            // below this line would find nothing.
            Destroy(GameObject.Find("NewStart"));
            // Runs after ManagePlayerJob so the extra 25 stacks with job bonuses: job 1 with
            // ExtraWeight set raises maxWeightSpeAdd by 35 in total.
            ManagePlayerExtraWeight();

            isNewStart = true;
            player.gameController.GALog6();
        }
        else
        {
            //Load From File
            Destroy(gameTitle);
            // Load overwrites the player and controller fields, so every later read of nowWorld,
            // gameEnd, gameDifficulty, day or startJob sees the saved values.
            GameObject.FindGameObjectWithTag("GameDataManager").GetComponent<GameDataManager>().Load();
            // Temp attributes are not part of GameData, so they are rebuilt from the loaded buffs;
            // this must follow Load, which restores playerBuffs.
            CountBuffTempAttri();

            startTimer = 1;
            // The farthest world only rises: loading world 3 over a stored 2 raises it to 3, while
            // loading world 1 leaves it at 2.
            if (player.gameController.nowWorld > PlayerPrefs.GetInt("farthestLv"))
                PlayerPrefs.SetInt("farthestLv", player.gameController.nowWorld);

            for (int i = 0; i < firstSkull.Length; i++)
            {
                Destroy(firstSkull[i]);
            }

            isNewStart = false;
            // A loaded game always starts with the first weather in the list.
            GetComponent<EnvironmentController>().nowWeather=GetComponent<EnvironmentController>().weathers[0];
            if (GetComponent<GameController>().gameEnd == true)
            {
                player.PlayerTalk("就在前面了吧~他们一定正在营地里等着我");
                gameEndObjects.SetActive(true);

                // These counters run on every load of a save whose gameEnd is true. Each counter
                // starts at 1 when its key is missing and otherwise grows by one; difficulties
                // other than 0, 1 and 2 record nothing.
                switch (GetComponent<GameController>().gameDifficulty)
                {
                    case 0:
                        PlayerPrefs.SetInt("ach_FinishDif0", PlayerPrefs.HasKey("ach_FinishDif0") ? PlayerPrefs.GetInt("ach_FinishDif0") + 1 : 1);
                        break;
                    case 1:
                        PlayerPrefs.SetInt("ach_FinishDif1", PlayerPrefs.HasKey("ach_FinishDif1") ? PlayerPrefs.GetInt("ach_FinishDif1") + 1 : 1);
                        break;
                    case 2:
                        PlayerPrefs.SetInt("ach_FinishDif2", PlayerPrefs.HasKey("ach_FinishDif2") ? PlayerPrefs.GetInt("ach_FinishDif2") + 1 : 1);
                        break;
                }
                if (GetComponent<GameController>().day <= 90)
                    PlayerPrefs.SetInt("ach_FinishGameDayIn90", 1);

                // Finds the index of the saved job name in jobNameList; if no name matches, jobId
                // ends equal to jobNameList.Count and that value is used as the key suffix.
                int jobId = 0;
                for (; jobId < jobNameList.Count; jobId++)
                {
                    if (jobNameList[jobId] == GetComponent<GameController>().startJob)
                        break;
                }
                // With jobId 3 the key is JobClearTime3, counted the same way as the difficulty
                // keys.
                PlayerPrefs.SetInt("JobClearTime" + jobId.ToString(), PlayerPrefs.HasKey("JobClearTime" + jobId.ToString()) ? PlayerPrefs.GetInt("JobClearTime" + jobId.ToString()) + 1 : 1);


            }
            else
            {
                // Random.Range with int bounds excludes the upper one, so each world owns five
                // lines: nowWorld 2 picks an index from 10 to 14. playerStartTalk therefore needs
                // at least 5 * nowWorld + 5 entries.
                player.PlayerTalk(playerStartTalk[Random.Range(5 * GetComponent<GameController>().nowWorld, 5 * GetComponent<GameController>().nowWorld + 5)]);
                Destroy(gameEndObjects);
            }


        }

    }

    /// <summary>
    /// Adds each loaded buff's attribute changes to the player's temp values. Duplicate buffs
    /// stack, unlisted IDs change nothing, and a second run would apply every change twice. Buff 23
    /// also plays the BadBuff sound.
    /// </summary>
    void CountBuffTempAttri()
    {
        for (int i = 0; i < player.playerBuffs.Count; i++)
        {
            switch (player.playerBuffs[i].buffID)
            {
                case 14://初生牛犊不怕虎
                    player.tempCon+=2;
                    break;
                case 15://玩耍收获大
                    player.tempAgl+=2;
                    player.tempInte+=2;
                    break;
                case 21://愤怒的袭击者
                    player.tempStr-=1;
                    player.tempAgl-=1;
                    player.tempInte-=1;
                    player.tempCon-=1;
                    break;
                case 23://伤脑筋
                    player.tempInte-=3;
                    NGUITools.PlaySound(Resources.Load("Sound/BadBuff") as AudioClip);
                    break;
                case 24://变强了
                    player.tempStr+=1;
                    player.tempAgl+=1;
                    player.tempInte+=1;
                    player.tempCon+=1;
                    break;
                case 28://扭到了脚
                    player.tempAgl-=3;
                    break;
            }
        }
    }

    void ManagePlayerExtraWeight()
    {
        // Adds 25 only when the ExtraWeight pref exists and equals 1.
        player.maxWeightSpeAdd += (PlayerPrefs.HasKey("ExtraWeight") && PlayerPrefs.GetInt("ExtraWeight") == 1) ? 25 : 0;
    }

    /// <summary>
    /// Applies the chosen job's starting attribute, point and rate bonuses and gives its starting
    /// items, each GetItem call ending with false; an ID outside 0 to 14 changes nothing.
    /// </summary>
    void ManagePlayerJob(int jobID)
    {
        switch (jobID)
        {
            case 0://阳光学生
                player.str += 1;
                player.agl += 1;
                player.con += 1;
                player.GetItem(214, 3, false);
                break;
            case 1://肥宅
                player.str += 1;
                player.con += 2;
                player.maxWeightSpeAdd += 10;
                player.GetItem(402, 3, false);
                break;
            case 2://都市人
                player.inte += 1;
                player.attriPoint += 1;
                player.skillPoint += 1;
                player.GetItem(406, false);
                break;
            case 3://魔法学生
                player.inte += 3;
                player.attriPoint += 1;
                player.moodAddRate += 0.10f;
                player.GetItem(224, 3, false);
                break;
            case 4://街头艺术家
                player.agl += 2;
                player.inte += 1;
                player.accSpePercent += 0.05f;
                player.attackAglSpePercent += 0.05f;
                player.GetItem(229, 2, false);
                player.GetItem(223, 1, false);
                player.GetItem(11, 1, false);
                break;
            case 5://野林旅行者
                player.str += 2;
                player.con += 2;
                player.cirtAtkRateSpeAdd += 5.0f;
                player.cirtAtkPercentSpeAdd += 0.10f;
                player.attackStrSpePercent += 0.05f;
                player.GetItem(3, 1, false);
                break;
            case 6://码农
                player.inte += 2;
                player.con += 2;
                player.attriPoint += 1;
                player.foodDownRate -= 0.1f;
                player.waterDownRate -= 0.1f;
                player.GetItem(203, 3, false);
                player.GetItem(404, 3, false);
                break;
            case 7://水果达人
                player.agl += 1;
                player.inte += 2;
                player.con += 1;
                player.hpAddRate += 0.10f;
                player.medAddRate += 0.20f;
                player.GetItem(208, 3, false);
                player.GetItem(238, 1, false);
                break;
            case 8://富二代
                player.str += 2;
                player.agl += 1;
                player.inte += 2;
                player.skillPoint += 1;
                player.GetItem(602, false);

                break;
            case 9://大胃王
                player.str += 1;
                player.agl += 2;
                player.inte += 1;
                player.attriPoint += 1;
                player.eatGainRate += 0.1f;
                player.GetItem(601, false);

                break;
            case 10://步枪大好人
                player.str += 2;
                player.agl += 2;
                player.con += 3;
                player.attackSpePercent += 0.10f;
                player.defenceSpePercent += 0.10f;
                player.GetItem(1, false);
                player.GetItem(226, false);

                break;
            case 11://富家女
                player.agl += 2;
                player.inte += 2;
                player.con += 2;
                player.maxHpSpeAdd += 25;
                player.eatGainRate += 0.05f;
                player.foodDownRate -= 0.05f;
                player.waterDownRate -= 0.05f;
                player.GetItem(209, 3, false);
                break;
            case 12://美食家
                player.agl += 3;
                player.inte += 3;
                player.con += 1;
                player.attriPoint += 1;
                player.workSuccessAddRate += 0.1f;
                player.GetItem(401, 1, false);
                player.GetItem(402, 1, false);
                player.GetItem(403, 1, false);
                player.GetItem(404, 1, false);
                break;
            case 13://奸商
                player.agl += 3;
                player.con += 3;
                player.skillPoint += 1;
                player.speed += 0.10f;
                player.evdRateSpeAdd += 5;
                player.GetItem(21, false);
                break;
            case 14://天赋异禀
                player.inte += 4;
                player.attriPoint += 5;
                player.skillPoint += 1;
                player.expAddRate += 0.05f;
                player.workSuccessAddRate = 0.05f;
                player.GetItem(201, false);
                player.GetItem(203, false);
                player.GetItem(214, false);
                player.GetItem(219, false);
                player.GetItem(228, false);
                player.GetItem(229, false);
                player.GetItem(404, false);
                break;
        }
    }

    /// <summary>
    /// Fresh start: begins the sand weather through SendMessage, shows the title and skulls and
    /// sets the 15-second intro.
    /// </summary>
    void StartNewGame()
    {
        gameObject.SendMessage("StartSandWeather");
        gameTitle.SetActive(true);
        for (int i = 0; i < firstSkull.Length; i++)
        {
            firstSkull[i].SetActive(true);
        }
        startTimer = 15;
        player.PlayerTalk("我晕倒了多久？。。得先活下去，然后找到家人");
    }

    // Update is called once per frame
    void Update()
    {
        // Uses Time.deltaTime, so the intro timer stops while Time.timeScale is 0.
        startTimer -= Time.deltaTime;
        // The player counts as arrived once within 0.01 of playerPoint on x, or past it. Until
        // then it moves right at finalScrollSpeed, but never slower than 50 units per second.
        if (playerPoint.localPosition.x - player.transform.localPosition.x < 0.01f)
        {
            if (GetComponent<GameController>().going == false)
                GetComponent<GameController>().going = true;
        }
        else
        {
            player.transform.localPosition += Time.deltaTime * new Vector3(Mathf.Max(50, GetComponent<GameController>().finalScrollSpeed), 0, 0);
        }

        // Both the timer and arrival are required, so the intro ends at whichever comes later.
        if (startTimer <= 0 && GetComponent<GameController>().going)
        {
            forGroundPanel.SetActive(true);
            player.gameController.gameTutorial.MainTutorialStart(10);
            // Destroying only this component stops its Update; the game object stays.
            Destroy(this);
        }
    }

    /// <summary>
    /// Zero means no jump. Otherwise progress is set as if i worlds had been crossed: i = 2 gives
    /// nowWorld 2, coveredDistance 1500 and bigEventHappened 8.
    /// </summary>
    void JumpLevel(int i)
    {
        if (i != 0)
        {
            GetComponent<GameController>().nowWorld = i;
            GetComponent<GameController>().coveredDistance = i * 750;
            GetComponent<GameController>().bigEventHappened = i * 4;
        }
    }

    /// <summary>
    /// Overwrites the four attributes and speed; ManagePlayerJob runs afterwards and adds the job
    /// bonuses on top.
    /// </summary>
    void CheatStart()
    {
        player.str = 999;
        player.agl = 999;
        player.inte = 999;
        player.con = 999;
        player.speed = 2.5f;
    }

    /// <summary>
    /// Gives one of every weapon, food and part item, repeated num times. IDs run from 0, 200 and
    /// 400 up to each table's length, so a weapon table of 30 entries yields weapon IDs 0 to 29.
    /// </summary>
    void GetEverything(int num)
    {
        for (int j = 0; j < num; j++)
        {
            for (int i = 0; i < GetComponent<GameController>().weaponDate.Length; i++)
            {
                player.GetItem(i);
            }
            for (int i = 200; i < 200 + GetComponent<GameController>().foodDate.Length; i++)
            {
                player.GetItem(i);
            }
            for (int i = 400; i < 400 + GetComponent<GameController>().partDate.Length; i++)
            {
                player.GetItem(i);
            }
        }
    }

}
