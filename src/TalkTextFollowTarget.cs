using UnityEngine;

public class TalkTextFollowTarget : MonoBehaviour {

	public string talkText;
	public GameObject followTarget;
	public Vector3 offSet;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// An empty talkText keeps whatever text the label already holds.
		if (talkText != string.Empty) {
			transform.FindChild("NPCTalkText").GetComponent<UILabel>().text = talkText;
		}
		if (followTarget!=null) {
			// The bubble removes itself once its target is gone or inactive.
			if(!followTarget.activeInHierarchy)
				Destroy(gameObject);
			else
				transform.position = followTarget.transform.position + offSet * GameObject.Find("UI Root").transform.localScale.y;
		}
		else
			Destroy(gameObject);
	}
}
