/*
 * Runs a timing minigame in which a marker slides back and forth and each press must land on a
 * target not yet hit. OnEnable resets the targets to random spots, Update moves the marker and
 * checks for a win, and PryButtonClicked scores presses. Results go by SendMessage to the
 * GameController-tagged object, naming winCallFuc or loseCallFuc, and the panel then hides itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class OpenBigBoxUI : MonoBehaviour
{
	public GameObject mainPoint;
	public List<GameObject> pos;
	/// <summary>
	/// Matches pos by index, so it must be at least as long as pos.
	/// </summary>
	public bool[] posUnlocked;
	public float pointSpeed;
	public string winCallFuc;
	public string loseCallFuc;
	public UILabel buttonText;
	public bool finished;
	int hitsLeft;

	void OnEnable()
	{
		hitsLeft=pos.Count;
		for(int i=0;i<pos.Count;i++)
		{
			pos[i].SetActive(true);
			pos[i].GetComponent<TweenAlpha>().ResetToBeginning();
			pos[i].GetComponent<TweenAlpha>().enabled=false;
			pos[i].GetComponent<TweenScale>().ResetToBeginning();
			pos[i].GetComponent<TweenScale>().enabled=false;
			// Random.Range with ints excludes its maximum, so targets land at x from -185 to 184.
			pos[i].transform.localPosition=new Vector3(Random.Range(-185,185),0,0);
			posUnlocked[i]=false;
		}
	}

	void Update()
	{
		mainPoint.transform.localPosition+=new Vector3(pointSpeed*RealTime.deltaTime,0,0);
		if((mainPoint.transform.localPosition.x<-210&&pointSpeed<0)||(mainPoint.transform.localPosition.x>210&&pointSpeed>0))
		{
			pointSpeed=-pointSpeed;
		}
		bool win=true;
		for(int i=0;i<pos.Count;i++)
		{
			if(pos[i].GetComponent<UISprite>().alpha!=0)
			{
				win=false;
			}
		}
		if(win)
		{
			GameObject.FindGameObjectWithTag("GameController").SendMessage(winCallFuc);
			gameObject.SetActive(false);
		}
	}

	public void PryButtonClicked()
	{
		if(hitsLeft>0)
		{
			bool hit = false;
			for(int i=0;i<pos.Count;i++)
			{
				if(!posUnlocked[i])
				{
					// The marker half-width of 5 and the target half-width of 10 overlap when the
					// x gap is under 15, so a marker at 100 hits a target at 112.
					if(mainPoint.transform.localPosition.x+5>pos[i].transform.localPosition.x-10)
					{
						if(mainPoint.transform.localPosition.x-5<pos[i].transform.localPosition.x+10)
						{
							pos[i].GetComponent<TweenAlpha>().PlayForward();
							pos[i].GetComponent<TweenScale>().PlayForward();
							posUnlocked[i]=true;
							// This flag is true when something was hit; one
							// press may unlock several overlapping targets.
							hit=true;
							hitsLeft--;
						}
					}
				}
			}
			if(!hit)
			{
				GameObject.FindGameObjectWithTag("GameController").SendMessage(loseCallFuc);
				gameObject.SetActive(false);
			}
		}
	}
}
