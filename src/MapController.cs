/*
 * Lets the player pan and zoom an NGUI map sprite. Start measures the visible UI area in root
 * units. OnPress and OnDrag project the touch onto a camera-facing plane and move the map by the
 * change in that point, and OnScroll changes its uniform scale. Update then clamps the position
 * every frame so the scaled sprite keeps covering the visible area.
 */
using UnityEngine;

public class MapController : MonoBehaviour
{
    public float maxScale;
    public float minScale;
    /// <summary>
    /// Current uniform scale, kept between minScale and maxScale by OnScroll and used by Update to
    /// size the clamp bounds.
    /// </summary>
    public float nowScale;
    public float showTextScale;
    /// <summary>
    /// rootWidth and rootHeight are set in Start when a UIRoot exists and otherwise keep their
    /// inspector values.
    /// </summary>
    public float rootWidth;
    public float rootHeight;
    /// <summary>
    /// Plane through the first pressed point that faces the camera; drag rays are intersected with
    /// it.
    /// </summary>
    private Plane mPlane;
    /// <summary>
    /// The touch that started the current press; events from other touches are ignored.
    /// </summary>
    private int mTouchID;
    private Vector3 mLastPos;
    /// <summary>
    /// False until the first drag event after a press, which only seeds mLastPos.
    /// </summary>
    private bool mStarted;
    private bool mPressed;
    private Transform target;

    // Use this for initialization
    void Start()
    {
        UIRoot uiRoot = UnityEngine.Object.FindObjectOfType<UIRoot>();
        if (uiRoot != null)
        {
            // Scaling screen pixels by activeHeight/Screen.height makes rootHeight equal
            // activeHeight and scales width by the same factor. For example, activeHeight 720 on a
            // 1920x1080 screen gives a ratio of about 0.667 and a rootWidth of about 1280.
            float ratio = (float)uiRoot.activeHeight / (float)Screen.height;
            rootHeight = Mathf.CeilToInt((float)Screen.height * ratio);
            rootWidth = Mathf.CeilToInt((float)Screen.width * ratio);
        }

        target = this.gameObject.transform;
    }

    // Update is called once per frame
    void Update()
    {
        //边界检测

        if (transform.localPosition.x > 0.5f * this.GetComponent<UISprite>().width * nowScale - 0.5f * rootWidth)
        {
            // The largest allowed x is half the scaled sprite width minus half the root width. For
            // example, width 2000, scale 1 and root width 1280 give 360, and the lower bound below
            // gives -360.
            this.transform.localPosition = new Vector3(0.5f * this.GetComponent<UISprite>().width * nowScale - 0.5f * rootWidth,
                                                     this.transform.localPosition.y, this.transform.localPosition.z);
        }

        // If the scaled sprite is narrower than the root, this lower bound exceeds the upper one
        // and this later check decides x. For example, width 1000 and root 1280 leave x at 140.
        if (transform.localPosition.x < 0.5f * rootWidth - 0.5f * this.GetComponent<UISprite>().width * nowScale)
        {
            this.transform.localPosition = new Vector3(0.5f * rootWidth - 0.5f * this.GetComponent<UISprite>().width * nowScale,
                                                     this.transform.localPosition.y, this.transform.localPosition.z);
        }

        // Clamps y the same way, using the sprite height and rootHeight.
        if (transform.localPosition.y > 0.5f * this.GetComponent<UISprite>().height * nowScale - 0.5f * rootHeight)
        {
            this.transform.localPosition = new Vector3(this.transform.localPosition.x,
                                                     0.5f * this.GetComponent<UISprite>().height * nowScale - 0.5f * rootHeight,
                                                     this.transform.localPosition.z);
        }

        if (transform.localPosition.y < 0.5f * rootHeight - 0.5f * this.GetComponent<UISprite>().height * nowScale)
        {
            this.transform.localPosition = new Vector3(this.transform.localPosition.x,
                                                     0.5f * rootHeight - 0.5f * this.GetComponent<UISprite>().height * nowScale,
                                                     this.transform.localPosition.z);
        }
    }

    void OnPress(bool pressed)
    {
        if (enabled && NGUITools.GetActive(gameObject))
        {
            if (pressed)
            {
                // Only the first press is taken, so a second finger landing mid-drag does not
                // reset the plane or the touch id.
                if (!mPressed)
                {
                    mTouchID = UICamera.currentTouchID;
                    mPressed = true;
                    mStarted = false;
                    Transform cameraTransform = UICamera.currentCamera.transform;
                    // The normal points back toward the camera and the plane passes through the
                    // world point that was hit, so later rays land at the map's depth.
                    mPlane = new Plane(cameraTransform.rotation * Vector3.back,
                        UICamera.lastWorldPosition);
                }
            }
            else if (mPressed && mTouchID == UICamera.currentTouchID)
            {
                // A release counts only for the touch that started the press.
                mPressed = false;
            }
        }
    }

    /// <summary>
    /// Listens to the drag events and moves the target.
    /// </summary>

    public void OnDrag(Vector2 delta)
    {
        if (mPressed && mTouchID == UICamera.currentTouchID &&
            enabled && NGUITools.GetActive(gameObject))
        {
            // Lets NGUI decide from the drag distance whether the release still counts as a click.
            UICamera.currentTouch.clickNotification =
                UICamera.ClickNotification.BasedOnDelta;
            Ray ray = UICamera.currentCamera.ScreenPointToRay(
                UICamera.currentTouch.pos);
            float dist = 0f;

            if (mPlane.Raycast(ray, out dist))
            {
                Vector3 currentPos = ray.GetPoint(dist);
                Vector3 offset = currentPos - mLastPos;
                mLastPos = currentPos;
                // mLastPos still holds the previous press's last point at this moment, so the
                // first drag only records the new point and moves by zero.
                if (!mStarted)
                {
                    mStarted = true;
                    offset = Vector3.zero;
                }
                if (offset.x != 0f || offset.y != 0f)
                {
                    offset = target.InverseTransformDirection(offset);
                    offset = target.TransformDirection(offset);
                }
                Move(offset);
            }
        }
    }

    /// <summary>
    /// Actual target movement logic.
    /// </summary>

    private void Move(Vector3 worldDelta)
    {
        // Moves in world space, and the next Update pulls the map back inside its bounds if it
        // overshoots.
        target.position += worldDelta;
    }

    public void OnScroll(float delta)
    {
        if (enabled && NGUITools.GetActive(gameObject))
        {
            // Each wheel unit changes the scale by 0.4, so scale 1 with delta 0.5 gives 1.2.
            // Position is not adjusted here; Update applies the new scale to the clamp bounds.
            nowScale = Mathf.Clamp(nowScale + delta * 0.4f, minScale, maxScale);
            this.transform.localScale = Vector3.one * nowScale;


        }
    }
}
