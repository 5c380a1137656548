/*
 * Shows a shared name panel above this object while it is the globally selected object. OnPress
 * writes GameController.selectedObject, and each Update compares that selection with this object
 * to show or hide the panel and the optional showObject. Only simpleDescribe mode looks up the
 * panel in Awake and acts in Update, OnDisable and OnDestroy, so the flag must be set before Awake
 * runs.
 */
using UnityEngine;

public class ShowDescribeText : MonoBehaviour {
	public bool simpleDescribe = false;
    public string nameInfo;
    public string describeInfo;
    /// <summary>
    /// One panel found by scene path, so every instance writes into the same object.
    /// </summary>
    GameObject introductionTab;
	UILabel nameText;
    UILabel describeText;
    bool mouseIsInside;
    bool showing;
    public Vector3 offSet;
    public GameObject showObject;
    public bool usePivot;
    public UIWidget.Pivot pivot;
	// Use this for initialization
	void Awake () {
		if (simpleDescribe)
		{
			introductionTab = GameObject.Find("GameUIPanel").transform.FindChild("GameUI").FindChild("DescribePanel").FindChild("SimpleDescribe").gameObject;
			// Simple mode fills only the name label.
			describeText = null;
			nameText = introductionTab.transform.FindChild("Name").GetComponent<UILabel>();
		}

    }
	
	// Update is called once per frame
	void Update () {
		if (!simpleDescribe)
		{
			return;
		}
        if (GameController.selectedObject == this.gameObject)
        {
            ShowDescribe();
        }
        else if (showing)
        {
            UnshowDescribe();
        }
        // Set by ShowDescribe in this same frame and cleared below, so the panel is repositioned
        // only on frames when it is shown.
        if (mouseIsInside)
        {
            int height = 0;
            if (GetComponent<UISprite>() != null)
            {
                height = GetComponent<UISprite>().height;
            }
            else if (GetComponent<UILabel>() != null)
            {
                height = GetComponent<UILabel>().height;
            }
            // Raises the panel by half of (own height times localScale.y plus panel height),
            // scaled by UI Root. Example: 100 and 60 at root scale 0.002 give 0.16 world units,
            // then offSet is added.
            introductionTab.transform.position = transform.position + new Vector3(0, 0.5f * (height * this.transform.localScale.y + introductionTab.GetComponent<UISprite>().height) * GameObject.Find("UI Root").transform.localScale.y, 0) + offSet;
        }
        mouseIsInside = false;
	}

    void OnPress(bool bpress)
    {
        // A press selects this object, or deselects it if it was already selected.
        if (bpress)
        {
            if (GameController.selectedObject != this.gameObject)
            {
                GameController.selectedObject = this.gameObject;
            }
            else
            {
                GameController.selectedObject = null;
            }
        }
		else if (simpleDescribe)
        {
            GameController.selectedObject = null;
        }
    }

    private void ShowDescribe()
    {
        mouseIsInside = true;
        showing = true;
        // The panel sprite and labels change only when at least one text is set, but showObject is
        // toggled either way.
        if (describeInfo != string.Empty || nameInfo != string.Empty)
        {
            introductionTab.GetComponent<UISprite>().enabled = true;
            // Localized text can hold a literal backslash-n, which is turned into a real line
            // break.
            nameText.text = LTLocalization.GetText(nameInfo).Replace("\\n", "\n");
			if (describeText != null) {
				describeText.text = LTLocalization.GetText(describeInfo).Replace("\\n", "\n");
			}
        }
        if (showObject != null)
        {
            showObject.SetActive(true);
        }
    }

    void UnshowDescribe()
    {
        mouseIsInside = false;
        showing = false;
        if (describeInfo != string.Empty || nameInfo != string.Empty)
        {
            introductionTab.GetComponent<UISprite>().enabled = false;
            nameText.text = string.Empty;
			if (describeText != null) {
				describeText.text = string.Empty;
			}
        }
        if (showObject != null)
        {
            showObject.SetActive(false);
        }
    }

	/// <summary>
	/// Unlike UnshowDescribe, this hides the panel without checking the texts, so a disabled object
	/// cannot leave it visible.
	/// </summary>
	void OnDisable()
	{
		if (!simpleDescribe)
		{
			return;
		}
		mouseIsInside = false;
		showing = false;
		introductionTab.GetComponent<UISprite>().enabled = false;
		nameText.text = string.Empty;
		if (describeText != null) {
			describeText.text = string.Empty;
		}
		if (showObject != null)
		{
			showObject.SetActive(false);
		}
	}

	/// <summary>
	/// Clears the shared panel in the same way, because the panel outlives this object.
	/// </summary>
	void OnDestroy()
	{
		if (!simpleDescribe)
		{
			return;
		}
		mouseIsInside = false;
		showing = false;
		introductionTab.GetComponent<UISprite>().enabled = false;
		nameText.text = string.Empty;
		if (describeText != null) {
			describeText.text = string.Empty;
		}
		if (showObject != null)
		{
			showObject.SetActive(false);
		}
	}
}
