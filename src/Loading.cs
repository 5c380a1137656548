/*
 * Runs a loading screen. Awake hides the player object and picks a localized tip. Start chooses
 * the next scene and loads it after a one-second wait, while Update animates a trailing-dots
 * indicator.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour
{

    private float countTime;

    private AsyncOperation async = null;
    public UILabel progressText;

	public UILabel loadingText;

	void Awake(){
		// GameObject.Find returns only active objects, so a GamePlayer that is already hidden is
		// skipped.
		if(GameObject.Find("GamePlayer") != null){
			GameObject.Find("GamePlayer").SetActive(false);
		}

		// A tagged object can carry the tip key in its name, and it is destroyed once read.
		GameObject endLoadingText = GameObject.FindGameObjectWithTag("EndLoadingText");
		if(endLoadingText != null){
			loadingText.text = LTLocalization.GetText(endLoadingText.name);
			Destroy(endLoadingText);
		}else{
			loadingText.text = LTLocalization.GetText("小心你的每一步！角色一旦死亡只能从头开始。");
		}
	}

    // Use this for initialization
    void Start()
    {
        // If a NewStartAnim object exists, loading goes to StoryBoard instead of Game.
        if(GameObject.Find("NewStartAnim") != null){
            StartCoroutine(loadScene("StoryBoard"));
        }else{
            StartCoroutine(loadScene("Game"));
        }
    }

    IEnumerator loadScene(string sceneName)
    {
        yield return new WaitForSeconds(1);
        async = Application.LoadLevelAsync(sceneName);
        yield return async;

    }

    // Update is called once per frame
    void Update()
    {

        countTime += Time.deltaTime;

        if (countTime > 0.2)
        {
            progressText.text += ".";
            countTime = 0;

            // Starting from empty, four ticks produce "....", which is then cleared. At most three
            // dots show, and one cycle lasts about 0.8 seconds.
            if (progressText.text == "....")
            {
                progressText.text = "";
            }

        }



    }
}
