using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Spine;

[System.Serializable]
public class StoryTextData
{
	public string storyText;
	public float showTime;
}

/// <summary>
/// Plays a list of Spine animations one after another, with timed story captions. Each Spine event
/// plays the sound of the same name from Sound/StoryBoard.
/// </summary>
public class StoryBoardController : MonoBehaviour {
	
	public List<GameObject> startAnimation;
	public List<StoryTextData> startStory;
	
	public List<GameObject> world0Animation;
	public List<GameObject> world1Animation;
	public List<GameObject> world2Animation;
	public List<GameObject> world3Animation;
	
	public List<GameObject> endAnimation;

	public UILabel storyLabel;
	
	
	float animTime;
	
	List<GameObject> animationToPlay;
	List<StoryTextData> storyToTell;

	public float playSpeed;
	
	void Start()
	{
		animTime = 0;
		storyLabel.text = string.Empty;
		// animationToPlay is only set when NewStartAnim came from the menu. Without it the lists
		// stay null and Start throws.
		if (GameObject.Find ("NewStartAnim") != null) {
			animationToPlay = startAnimation;
			storyToTell = startStory;
			GameObject.Find("NewStart").GetComponent<AudioSource>().Stop();
			Destroy (GameObject.Find ("NewStartAnim"));
		} 

		animationToPlay[0].SetActive(true);
		animationToPlay[0].GetComponent<SkeletonAnimation>().timeScale=playSpeed;
		//添加事件响应
		animationToPlay [0].GetComponent<SkeletonAnimation> ().state.Event +=HandleEvent;
	}

	void HandleEvent (Spine.AnimationState state, int trackIndex, Spine.Event e){
		NGUITools.PlaySound (Resources.Load ("Sound/StoryBoard/" + e.Data.Name) as AudioClip);
		
	}
	
	void Update()
	{
		// An empty track 0 means the current clip finished. Advance to the next clip, or load the
		// Load scene when none are left.
		if (animationToPlay [0].GetComponent<SkeletonAnimation> ().state.GetCurrent (0)==null) {
			
			animationToPlay [0].SetActive (false);
			
			animationToPlay.Remove (animationToPlay [0]);
			
			if (animationToPlay.Count () == 0) {
				GameObject endLoadingText = new GameObject ();
				DontDestroyOnLoad (endLoadingText);
				endLoadingText.tag = "EndLoadingText";
				endLoadingText.name = "把犯人和战俘扔进沙漠是当地的风俗";
				Application.LoadLevel ("Load");
			} else {
				animationToPlay [0].SetActive (true);
				animationToPlay[0].GetComponent<SkeletonAnimation>().timeScale=playSpeed;
				//添加事件响应
				animationToPlay [0].GetComponent<SkeletonAnimation> ().state.Event +=HandleEvent;
			}
			
		}

		animTime += Time.deltaTime;
		// Captions must be ordered by showTime. Only the head of the list is checked, and at most
		// one caption is shown per frame.
		if (storyToTell.Count() > 0 && animTime >= storyToTell[0].showTime)
		{
			storyLabel.text = LTLocalization.GetText(storyToTell[0].storyText);
			storyLabel.GetComponent<TweenAlpha>().ResetToBeginning();
			storyLabel.GetComponent<TweenAlpha>().PlayForward();
			storyToTell.Remove(storyToTell[0]);
		}
	}
	
	/// <summary>
	/// Leaves the same marker object as natural completion, so the loading scene behaves the same
	/// either way.
	/// </summary>
	public void Skip()
	{
		GameObject endLoadingText=new GameObject();
		DontDestroyOnLoad(endLoadingText);
		endLoadingText.tag="EndLoadingText";
		endLoadingText.name="把犯人和战俘扔进沙漠是当地的风俗";
		Application.LoadLevel("Load");
	}
}
