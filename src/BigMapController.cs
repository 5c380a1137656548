/*
 * Updates world-map icons from GameController progress whenever RefreshWorldMap is called. Passed
 * worlds show CLEAR!, the current world shows its percent, and later worlds are blacked out with
 * ??? names.
 */
using UnityEngine;

public class BigMapController :MonoBehaviour
{
    public GameController gameController;
    public GameObject[] worldIcons;


    void Start()
    {

    }

    public void RefreshWorldMap()
    {
        // worldIcons needs at least one entry for each worldInfo element.
        for (int i = 0; i < gameController.worldInfo.Length; i++)
        {
            worldIcons[i].transform.FindChild("Label").GetComponent<UILabel>().text = LTLocalization.GetText(gameController.worldInfo[i].worldName);
            if (i < gameController.nowWorld)
            {
                worldIcons[i].GetComponent<UISprite>().color = Color.white;
                worldIcons[i].transform.FindChild("Num").GetComponent<UILabel>().text = "CLEAR!";
            }
            else if (i == gameController.nowWorld)
            {
                worldIcons[i].GetComponent<UISprite>().color = Color.white;
                // Each world spans a quarter of totalDistance. With total 400, world 1 and 150
                // covered, walked is 50 of 100, shown as 50%. Clamping keeps the value within 0 to
                // 100, and the int cast truncates.
                var walked = gameController.coveredDistance - gameController.nowWorld * gameController.totalDistance * 0.25f;
                var totalDis = gameController.totalDistance * 0.25f;
                var persent = Mathf.Clamp(walked/totalDis,0,1);
                worldIcons[i].transform.FindChild("Num").GetComponent<UILabel>().text = ((int)(persent * 100)).ToString() + "%";
            }
            else
            {
                worldIcons[i].GetComponent<UISprite>().color = Color.black;
                worldIcons[i].transform.FindChild("Num").GetComponent<UILabel>().text = string.Empty;
                worldIcons[i].transform.FindChild("Label").GetComponent<UILabel>().text = "???";
            }
        }
    }
}
