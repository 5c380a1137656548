/*
 * Draws a trail of step sprites behind the car. Each frame it either spawns a new segment from
 * carStepPrefab under gameController.backGroundNext[0], or stretches the current one toward
 * carStepPos. Once a segment passes maxStepLength it is released but left in place, so the next
 * frame starts another.
 */
using UnityEngine;

using PELTARO;

public class CarStepPrinter : MonoBehaviour {
    public GameController gameController;

    public GameObject carStepPrefab;
    public GameObject nowCarStep;
    public Transform carStepPos;

	// Use this for initialization
	void Start () {
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
	}

    public int maxStepLength;
    public Vector3 offSet;
	// Update is called once per frame
	void Update () {
        //== print car step
        if (nowCarStep == null)
        { 
            nowCarStep = NGUITools.AddChild(gameController.GetComponent<GameController>().backGroundNext[0], carStepPrefab);
            nowCarStep.transform.position = carStepPos.position - offSet;
            nowCarStep.GetComponent<UISprite>().alpha = 1.0f;
        } 
        else
        {
            // Width is the x distance from the segment to carStepPos, corrected by the parent and
            // player offsets, and truncated to int. For example, 300 - (100 + 50 - 0) = 150.
            nowCarStep.GetComponent<UISprite>().width = (int)(carStepPos.localPosition.x - (nowCarStep.transform.localPosition.x + nowCarStep.transform.parent.localPosition.x - gameController.player.transform.localPosition.x));
            if (nowCarStep.GetComponent<UISprite>().width > maxStepLength)
            {
                nowCarStep = null;
            }
        }
	}
}
