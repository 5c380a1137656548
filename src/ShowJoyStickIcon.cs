/*
 * On PS4 only, this attaches a controller-button icon beside the widget and fades it out after a
 * delay.
 */
using UnityEngine;

public class ShowJoyStickIcon : MonoBehaviour {
    public string startShowName;
    public float showTime;
    private UIAtlas atlas;
    public UISprite buttonIcon;
    public Transform pos;
	void Awake () {
        if (PlayerPrefs.GetString("Platform") != "PS4")
        {
            // Destroy is deferred to the end of the frame, so the atlas load below still runs.
            Destroy(this);
        }
        atlas = (UIAtlas)Resources.Load("ButtonIcon", typeof(UIAtlas));
    }
	void Start () {
        // The sprite is loaded from the ButtonIcon atlas, with startShowName as the sprite name.
        buttonIcon = NGUITools.AddSprite(this.gameObject, atlas, startShowName);
        buttonIcon.MakePixelPerfect();
        // Placement order: an explicit pos transform, else to the right of the widget's sprite,
        // label or collider width. Example: width 200 and icon 40 give 100 + 8 = 108.
        if (pos != null)
        {
            buttonIcon.transform.position = pos.position;
        }
        else if(GetComponent<UISprite>() != null)
        {
            buttonIcon.transform.localPosition = new Vector3(GetComponent<UISprite>().width * 0.5f + buttonIcon.width * 0.2f, 0, 0);
        }
        else if (GetComponent<UILabel>() != null)
        {
            buttonIcon.transform.localPosition = new Vector3(GetComponent<UILabel>().width * 0.5f + buttonIcon.width * 0.2f, 0, 0);
        }
        else if (GetComponent<BoxCollider>() != null)
        {
            buttonIcon.transform.localPosition = new Vector3(GetComponent<BoxCollider>().size.x * 0.5f + buttonIcon.width * 0.2f, 0, 0);
        }
        // Raises the icon's depth so it draws above the widget it is attached to.
        buttonIcon.depth += 10;
        buttonIcon.gameObject.AddComponent<TweenAlpha>();
        buttonIcon.GetComponent<TweenAlpha>().duration = 15;
        buttonIcon.GetComponent<TweenAlpha>().to = 0;
        // The 15-second fade to alpha 0 is prepared but left disabled until Update starts it.
        buttonIcon.GetComponent<TweenAlpha>().enabled = false;
	}

    void Update()
    {
        // A showTime of 0 means the icon never fades.
        if (showTime != 0)
        {
            showTime -= Time.deltaTime;
            // Once the countdown passes zero, showTime stays nonzero, so PlayForward is called
            // again on every later frame.
            if (showTime <= 0)
            {
                buttonIcon.GetComponent<TweenAlpha>().PlayForward();
            }
        }
    }
}
