/*
 * On press-down, tells the linked OpenBigBoxUI that pry was clicked, then plays the click sound.
 */
using UnityEngine;

public class PryButton : MonoBehaviour {

    public OpenBigBoxUI openBigBoxUI;

    public AudioClip clickSound;

    void OnPress(bool bpress)
    {
        if (bpress )
        {
            openBigBoxUI.PryButtonClicked();
            NGUITools.PlaySound(clickSound);
        }
    }
}
