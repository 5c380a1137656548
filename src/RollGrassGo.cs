/*
 * Scrolls a grass sprite left at scrollSpeed units per second and keeps its child named sprite one
 * depth above it in the same colour. Pressing it while the item menu is closed plays a hit sound
 * and replays the child's scale tween. With a small chance, the press also gives the player item
 * 404 at the grass position.
 */
using UnityEngine;

public class RollGrassGo : MonoBehaviour {

	public float scrollSpeed;
	public JoystickPickUp pickupScript;
	private GameController gameController;
	// Use this for initialization
	void Start () {
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		// This overwrites any inspector value with the Player-tagged object's JoystickPickUp.
		pickupScript = GameObject.FindGameObjectWithTag("Player").GetComponent<JoystickPickUp>();
	}
	
	void Update () {
		transform.localPosition += Vector3.left*Time.deltaTime*scrollSpeed;

		transform.FindChild("sprite").GetComponent<UISprite>().color = GetComponent<UISprite>().color;
		transform.FindChild("sprite").GetComponent<UISprite>().depth = GetComponent<UISprite>().depth+1;
	}


    void OnPress(bool bpress)
    {
        if (bpress)
        {
            if (!gameController.itemMenu.activeInHierarchy)
            {
                NGUITools.PlaySound(Resources.Load("Sound/HitGrass") as AudioClip);
                // Random.Range(0, 100) yields 0–99, so the values 0–4 give a 5% chance.
                if (Random.Range(0, 100) <= 4)
                {                    
                    GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().GetItem(404,transform.position);
                }
                // Resetting before PlayForward restarts the tween even if it has already finished.
                transform.FindChild("sprite").GetComponent<TweenScale>().ResetToBeginning();
                transform.FindChild("sprite").GetComponent<TweenScale>().PlayForward();
            }
        }
    }

}
