/*
 * Shows PS4Object when the stored Platform preference is PS4, and WINObject otherwise, including
 * when no preference is stored.
 */
using UnityEngine;

public class PlatformChangeObject : MonoBehaviour
{
    public GameObject WINObject;
    public GameObject PS4Object;

    void Awake()
    {
        if (PlayerPrefs.GetString("Platform") != "PS4")
        {
            WINObject.SetActive(true);
            PS4Object.SetActive(false);
        }
        else if (PlayerPrefs.GetString("Platform") == "PS4")
        {
            WINObject.SetActive(false);
            PS4Object.SetActive(true);
        }
    }
}
