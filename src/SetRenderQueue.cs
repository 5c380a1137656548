/*
 * Every frame, this writes a render-queue value either onto the shared materials of this object
 * and its direct children, or, when isUI is set, onto the NGUI draw calls of this sprite and its
 * direct child sprites.
 */
using UnityEngine;

// Attach this script to an object to set its RenderQueue, or derive it from its parent's draw call when set to -1, so that several widgets can be rendered in order

public class SetRenderQueue : MonoBehaviour {
    /// <summary>
    /// Chooses the branch: false targets Renderer materials, true targets UISprite draw calls.
    /// </summary>
    public bool isUI = false;
    public bool runOnlyOnce = false;
    /// <summary>
    /// The value -1 switches the material branch to deriving the queue from the parent sprite's
    /// draw call.
    /// </summary>
    public int renderQueue = 3000;
    void Update () {
        if (!isUI) {
            if (GetComponent<Renderer> () != null && GetComponent<Renderer> ().sharedMaterial != null) {
                if (renderQueue != -1) {
                    // Writing sharedMaterial changes every renderer that uses the same material,
                    // not just this one.
                    GetComponent<Renderer> ().sharedMaterial.renderQueue = renderQueue;
                } else if (transform.parent.GetComponent<UISprite> ().drawCall != null) {
                    // Places the mesh just above the parent widget, for example parent draw call
                    // queue 3000 gives 3002.
                    GetComponent<Renderer> ().sharedMaterial.renderQueue = transform.parent.GetComponent<UISprite> ().drawCall.renderQueue + 2;
                }
            }
            foreach (Transform child in transform) {
                // Children carrying their own SetRenderQueue are skipped so their own settings are
                // not overwritten.
                if (child.GetComponent<Renderer> () != null && child.GetComponent<Renderer> ().sharedMaterial != null && child.GetComponent<SetRenderQueue> () == null) {
                    if (renderQueue != -1) {
                        child.GetComponent<Renderer> ().sharedMaterial.renderQueue = renderQueue;
                    } else if (transform.parent.GetComponent<UISprite> ().drawCall != null) {
                        child.GetComponent<Renderer> ().sharedMaterial.renderQueue = transform.parent.GetComponent<UISprite> ().drawCall.renderQueue + 2;
                    }
                }
            }
        } else {
            if (GetComponent<UISprite> ().drawCall != null) {
                GetComponent<UISprite> ().drawCall.renderQueue = renderQueue;
            }
            foreach (Transform child in transform) {
                if (child.GetComponent<UISprite> ().drawCall != null) {
                    child.GetComponent<UISprite> ().drawCall.renderQueue = renderQueue;
                }
            }
        }
        // Outside play mode the script stays enabled, so the value keeps being reapplied.
        if (runOnlyOnce && Application.isPlaying) {
            enabled = false;
        }
    }
}
