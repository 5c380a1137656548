/*
 * Flies an item icon, whose sprite is named after its GameObject, from a random drift toward
 * bagUI, then plays the bag tween and destroys itself.
 */
using UnityEngine;

public class GetItemUI : MonoBehaviour {

    Vector3 startV;
    float timeStarted;
    public GameObject bagUI;

    void Start()
    {
        startV = new Vector3(Random.Range(0f, 3f), Random.Range(-1f, 3f), 0);
        GetComponent<UISprite>().spriteName = name;
    }
	
	// Update is called once per frame
	void Update ()
    {
        timeStarted += RealTime.deltaTime;
        // The pull toward the bag grows with elapsed time squared; the icon ends within 0.1 units
        // or after 5 seconds.
        transform.localPosition += (startV + (bagUI.transform.localPosition - transform.localPosition).normalized * 10f * timeStarted * timeStarted) * RealTime.deltaTime *50;
        if (Vector3.Distance(bagUI.transform.position, transform.position) < 0.1f||timeStarted>5)
        {
            bagUI.GetComponent<UIPlayTween>().Play(true);
            Destroy(gameObject);
        }
    }
}
