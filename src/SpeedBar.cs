/*
 * Turns a slider's 0 to 1 value into a sprite animation frame rate of 0 to 30.
 */
using UnityEngine;

public class SpeedBar : MonoBehaviour
{
    public UISpriteAnimation spriteAnim;
    void Start()
    {


    }
    public void OnSliderChange()
    {
        if (UIProgressBar.current != null)
        {
            // Example: value 0.5 gives 15 frames per second.
            spriteAnim.framesPerSecond = Mathf.RoundToInt(UIProgressBar.current.value * 30);
        }
    }
}
