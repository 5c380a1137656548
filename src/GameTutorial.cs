/*
 * Runs step-by-step tutorials over the game UI. Each MainTutorial holds a PlayerPrefs finish key
 * and a list of Tutorial steps. MainTutorialStart pauses the game, lifts the first step's showUI
 * under the tutorial overlay and shows its localized text. MainTutorialGo puts that UI back and
 * advances by removing the step from the list. When no steps remain, or after the first step of a
 * speFinish tutorial, the overlay closes and Time.timeScale is restored from
 * GameController.nowTimeScale.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Tutorial
{
    public string tutorialText;
    public Vector3 tutorialTextPos;
    public GameObject showUI;
    public UIWidget.Pivot pivot;

    public GameObject AutoClick;
    /// <summary>
    /// Filled at runtime with showUI's parent from before it was moved under the overlay, so it can
    /// be put back.
    /// </summary>
    public GameObject showUIParent;
}

[System.Serializable]
public class MainTutorial
{
    public string finishName;
    /// <summary>
    /// 为true时只显示一个开始的教程
    /// </summary>
    public bool speFinish;
    public List<Tutorial> tutorial;
}

public class GameTutorial : MonoBehaviour
{

    public GameController gameController;
    public GameObject tutorialUI;
    public GameObject tutorialUIText;
    public UISprite tutorialCover;
    public List<MainTutorial> mainTutorial;

    /// <summary>
    /// Index into mainTutorial of the running tutorial, or -1 when none runs.
    /// </summary>
    public int tutorialStarted;

    /// <summary>
    /// Seconds after a start during which MainTutorialGo ignores input, counted with RealTime
    /// because Time.timeScale is 0 then.
    /// </summary>
    public float nogoTime;
    private float nogoTimeLeft;
    void Start ()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {
        nogoTimeLeft-=RealTime.deltaTime;
	}

    public void MainTutorialStart(int tutorialID)
    {
        // Starts only when no tutorial is running (-1) and the finish flag is 0, which is also its
        // value when the key is absent, and steps are left: a tutorial finished this session has
        // none, even if its flag was reset.
        if (tutorialStarted == -1 && PlayerPrefs.GetInt(mainTutorial[tutorialID].finishName) == 0 && mainTutorial[tutorialID].tutorial.Count > 0)
        {
            // A tutorial does not start over a visible stuffUI panel; a request made then is
            // dropped, not queued.
            if (gameController.stuffUI.activeInHierarchy == false || gameController.stuffUI.GetComponent<UIPanel>().alpha == 0)
            {
                tutorialCover.depth = 999;
                tutorialStarted = tutorialID;
                Time.timeScale = 0;
                nogoTimeLeft=nogoTime;
                tutorialUI.SetActive(true);
                // The step's showUI is moved under tutorialUI so it shows above the cover; its old
                // parent is stored first so MainTutorialGo or SkipButtonClicked can restore it.
                mainTutorial[tutorialID].tutorial[0].showUIParent = mainTutorial[tutorialID].tutorial[0].showUI.transform.parent.gameObject;
                mainTutorial[tutorialID].tutorial[0].showUI.transform.parent = tutorialUI.transform;
                NGUITools.MarkParentAsChanged(mainTutorial[tutorialID].tutorial[0].showUI);
                tutorialUIText.GetComponent<UILabel>().pivot = mainTutorial[tutorialID].tutorial[0].pivot;
                // Literal backslash-n pairs in the localized text become real line breaks.
                tutorialUIText.GetComponent<UILabel>().text = LTLocalization.GetText(mainTutorial[tutorialID].tutorial[0].tutorialText).Replace("\\n", "\n");
                tutorialUIText.transform.localPosition = mainTutorial[tutorialID].tutorial[0].tutorialTextPos;
                tutorialUIText.GetComponent<TweenScale>().ResetToBeginning();
                tutorialUIText.GetComponent<TweenScale>().PlayForward();
                tutorialUIText.GetComponent<AudioSource>().Play();
            }
        }
    }

    void MainTutorialGo()
    {
    	// Input within nogoTime of the start is ignored; later steps do not reset this delay.
    	if(nogoTimeLeft>0) return ;
        tutorialUIText.GetComponent<AudioSource>().Play();
        mainTutorial[tutorialStarted].tutorial[0].showUI.transform.parent = mainTutorial[tutorialStarted].tutorial[0].showUIParent.transform;
        NGUITools.MarkParentAsChanged(mainTutorial[tutorialStarted].tutorial[0].showUI);
        if (mainTutorial[tutorialStarted].speFinish == false)
        {
            // Removing the shown step makes the next one index 0, so steps are used up for the
            // session.
            mainTutorial[tutorialStarted].tutorial.Remove(mainTutorial[tutorialStarted].tutorial[0]);
            if (mainTutorial[tutorialStarted].tutorial.Count > 0)
            {
                mainTutorial[tutorialStarted].tutorial[0].showUIParent = mainTutorial[tutorialStarted].tutorial[0].showUI.transform.parent.gameObject;
                mainTutorial[tutorialStarted].tutorial[0].showUI.transform.parent = tutorialUI.transform;
                NGUITools.MarkParentAsChanged(mainTutorial[tutorialStarted].tutorial[0].showUI);
                tutorialUIText.GetComponent<UILabel>().pivot = mainTutorial[tutorialStarted].tutorial[0].pivot;
                tutorialUIText.GetComponent<UILabel>().text = LTLocalization.GetText(mainTutorial[tutorialStarted].tutorial[0].tutorialText).Replace("\\n", "\n");
                tutorialUIText.transform.localPosition = mainTutorial[tutorialStarted].tutorial[0].tutorialTextPos;
                tutorialUIText.GetComponent<TweenScale>().ResetToBeginning();
                tutorialUIText.GetComponent<TweenScale>().PlayForward();
                if (mainTutorial[tutorialStarted].tutorial[0].AutoClick != null)
                {
                    // An AutoClick target receives OnClick as soon as its step appears.
                    mainTutorial[tutorialStarted].tutorial[0].AutoClick.SendMessage("OnClick");
                }
            }
            else
            {
                PlayerPrefs.SetInt(mainTutorial[tutorialStarted].finishName, 1);
                tutorialUI.SetActive(false);
                tutorialStarted = -1;
                Time.timeScale = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().nowTimeScale;
            }
        }
        else
        {
            // A speFinish tutorial closes after its first step without removing it or setting the
            // finish key, so it can start again.
            tutorialUI.SetActive(false);
            tutorialStarted = -1;
            Time.timeScale = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().nowTimeScale;
        }
    }

    /// <summary>
    /// Needs a running tutorial, since tutorialStarted is used as an index; it restores the current
    /// step's UI, marks the tutorial finished and unpauses.
    /// </summary>
    public void SkipButtonClicked()
    {
        mainTutorial[tutorialStarted].tutorial[0].showUI.transform.parent = mainTutorial[tutorialStarted].tutorial[0].showUIParent.transform;
        NGUITools.MarkParentAsChanged(mainTutorial[tutorialStarted].tutorial[0].showUI);
        PlayerPrefs.SetInt(mainTutorial[tutorialStarted].finishName, 1);
        tutorialStarted = -1;
        tutorialUI.SetActive(false);
        Time.timeScale = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().nowTimeScale;
    }

    /// <summary>
    /// 以下为方便调试而加设的重置新手教程
    /// </summary>
    public void ResetAllTutorial()
    {
        for (int i = 0; i < mainTutorial.Count; i++)
        {
            PlayerPrefs.SetInt(mainTutorial[i].finishName, 0);
        }
    }
}
