/*
 * Every half second, reveals the first hidden dot; once the last dot is showing, the next tick
 * hides them all, so three dots cycle through one, two, three, then none.
 */
using UnityEngine;

public class DotAnim : MonoBehaviour
{
	public GameObject[] dots;
	private float timeCount;
	// Use this for initialization
	void Start ()
	{
		timeCount = 0.5f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		timeCount -= Time.deltaTime;
		if(timeCount <= 0)
		{
			timeCount = 0.5f;
			for(int i = 0;i < dots.Length;i++)
			{
				if(i == dots.Length - 1 && dots[i].activeInHierarchy)
				{
					for(int j = 0;j < dots.Length;j++)
					{
						dots[j].SetActive(false);
					}
					break;
				}
				else if(!dots[i].activeInHierarchy)
				{
					dots[i].SetActive(true);
					break;
				}			
			}
		}
	}
}
