/*
 * Lays out a random village of 3 to 5 houses from a filled houseObjects list, choosing sprites,
 * depths and positions in Start. Every frame it copies this object's sprite colour onto each
 * house. House 0 sits at the origin with sprite house4. Houses 1 and 3 extend to the right and 2
 * and 4 to the left, each spaced from its neighbour by their widths.
 */
using UnityEngine;
using System.Collections.Generic;

public class VillageBuilder : MonoBehaviour {
	public int houseMaxNum;
	private int houseNum;
	public List<GameObject> houseObjects;
	// Use this for initialization
	void Start () {
		// houseObjects needs at least this many entries, which means up to 5.
		houseNum = Random.Range (3, 6);
		for (int i=0; i < houseNum; i++) {
			houseObjects [i].SetActive (true);
			// The maximum is excluded, so the names run from house0 to house(houseMaxNum-2).
			houseObjects [i].GetComponent<UISprite> ().spriteName = "house" + Random.Range (0, houseMaxNum - 1).ToString ();
			if (i == 0) {
				houseObjects [i].GetComponent<UISprite> ().spriteName = "house4";
			}
			houseObjects [i].GetComponent<UISprite> ().MakePixelPerfect ();

			houseObjects [i].transform.localScale = Vector3.one * 1.4f;
			if (i == 0) {
				houseObjects [i].transform.localPosition = new Vector3 (0f, 0f, 0f);
				// Depth falls by one per house (120, 119, …), so later houses draw behind earlier
				// ones.
				houseObjects [i].GetComponent<UISprite> ().depth = 120;
			} else {
				houseObjects [i].GetComponent<UISprite> ().depth = 120 - i;
			}

			if (i == 1) {
				// Example: widths 100 and 80 give an offset of 0.48 × 180 × 1.4 = 120.96 to the
				// right and 3 up. House 2 subtracts (x, -3), which moves it left and also 3 up.
				houseObjects [i].transform.localPosition = houseObjects [0].transform.localPosition + new Vector3(0.48f * (houseObjects [i].GetComponent<UISprite> ().width + houseObjects [0].GetComponent<UISprite> ().width) * 1.4f, 3f, 0f);
			}
			if (i == 2) {
				houseObjects [i].transform.localPosition = houseObjects [0].transform.localPosition - new Vector3(0.48f * (houseObjects [i].GetComponent<UISprite> ().width + houseObjects [0].GetComponent<UISprite> ().width) * 1.4f, -3f, 0f);
			}
			if (i == 3) {
				houseObjects [i].transform.localPosition = houseObjects [1].transform.localPosition + new Vector3(0.48f * (houseObjects [i].GetComponent<UISprite> ().width + houseObjects [1].GetComponent<UISprite> ().width) * 1.4f, 0f, 0f);
			}
			if (i == 4) {
				houseObjects [i].transform.localPosition = houseObjects [2].transform.localPosition - new Vector3(0.48f * (houseObjects [i].GetComponent<UISprite> ().width + houseObjects [2].GetComponent<UISprite> ().width) * 1.4f, 0f, 0f);
			}
		}
	}

	// Update is called once per frame
	void Update () {
		foreach (GameObject tmpHouseObject in houseObjects) {
			// Runs over every listed house, active or not.
			tmpHouseObject.GetComponent<UISprite> ().color = this.GetComponent<UISprite> ().color;
		}
	}
}
