/*
 * Picks sprite namePre plus a number from 0 to maxRandomNum-1, then reapplies the starting x scale
 * that MakePixelPerfect overwrites.
 */
using UnityEngine;

public class EventSpirteRandom : MonoBehaviour {

	public string namePre;
	public int maxRandomNum;

	public float scale;

	// Use this for initialization
	void Start () {
		scale = transform.localScale.x;
		GetComponent<UISprite>().spriteName= namePre+Random.Range(0,maxRandomNum);
		GetComponent<UISprite>().MakePixelPerfect();
		transform.localScale = Vector3.one*scale;
	}

}
