/*
 * Moves a sun or moon sprite along an arc driven by GameController's clock, and scrolls a fixed
 * set of clouds sideways. Each cloud is respawned with a random prefab, scale, depth, direction,
 * height and speed when it leaves the view. cloud, cloudToRight and cloudSpeed are parallel arrays
 * indexed together. The sprite is swapped only on day/night transitions, tracked by sunSetted and
 * moonSetted.
 */
using UnityEngine;

public class SkyController : MonoBehaviour {
    public GameObject[] cloudPrefab;
    /// <summary>
    /// Needs at least as many entries in cloudToRight and cloudSpeed as in this array.
    /// </summary>
    public GameObject[] cloud;
    public bool[] cloudToRight;
    public float[] cloudSpeed;

    public GameObject sun;
    public GameController gameController;
    private bool sunSetted;
    private bool moonSetted;
    public Transform sunRise;
    public Transform sunSet;

    private Vector3 center;
    private Vector3 riseRelCenter;
    private Vector3 setRelCenter;

    void Start()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        sunSetted = false;
        moonSetted = false;
        // The arc centre sits 2500 units below the midpoint. Example: rise (-500,0) and set
        // (500,0) give centre (0,-2500).
        center = (sunRise.localPosition + sunSet.localPosition) * 0.5f;
        center -= new Vector3(0, 2500, 0);
        riseRelCenter = sunRise.localPosition - center;
        setRelCenter = sunSet.localPosition - center;
    }

    private void SetMoon(){
        int d = gameController.day;
        if (PlayerPrefs.GetString("NotAutumnVersion") == "true")
        {
            sun.GetComponent<UISprite>().spriteName = "moon1";
            sun.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Nothing;
        }
        else if ((d - 1) / 15 % 2 == 1)
        {
            // Example: day 20 gives 19/15 = 1 (odd) and 19%15/3 = 1, so "moon1" unflipped. Day 5
            // gives 4 - 4/3 = 3, so "moon3" flipped.
            sun.GetComponent<UISprite>().spriteName = "moon" + ((d - 1) % 15 / 3).ToString();
            sun.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Nothing;
        }
        else
        {
            sun.GetComponent<UISprite>().spriteName = "moon" + (4 - (d - 1) % 15 / 3).ToString();
            sun.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Horizontally;
        }
        sun.GetComponent<UISprite>().MakePixelPerfect();
        // Enlarges the sprite by 5% after the pixel-perfect resize, as is done for the sun.
        sun.transform.localScale *=  1.05f;
    }

    void Update()
    {
        // Fractional hours, e.g. 13:30 is 13.5.
        float time = gameController.hour + gameController.minute / 60.0f;
        float angle;
        if (time >= 6 && time <= 18)
        {
            // Day maps 6:00 to 0 and 18:00 to 1, so noon sits at 0.5, mid-arc.
            angle = (time - 6.0f) / 12f;
            if(!sunSetted){
                sun.GetComponent<UISprite>().spriteName = "sun";
                sun.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Nothing;
                sun.GetComponent<UISprite>().MakePixelPerfect();
                sun.transform.localScale *=  1.05f;
                sunSetted = true;
            }
            moonSetted = false;
        }
        else
        {
            // Night reuses the same arc: 18 to 24 maps to 0 to 0.5 and 0 to 6 maps to 0.5 to 1,
            // e.g. 3:00 gives 9/12 = 0.75.
            if (time > 18)
            {
                angle = (time - 18.0f) / 12.0f;
            }
            else
            {
                angle = (time + 6.0f) / 12.0f;
            }

            if (!moonSetted)
            {
                // The moon sprite is chosen once per night, so the phase shown is the one for the
                // day it became dark.
                this.SetMoon();
                moonSetted = true;
            }
            sunSetted = false;
        }
        // Slerping the endpoints relative to the centre traces a circular arc, and adding the
        // centre back gives the local position.
        sun.transform.localPosition = Vector3.Slerp(riseRelCenter, setRelCenter, angle);
        sun.transform.localPosition += center;
        for (int i = 0; i < cloud.Length; i++)
        {
            // A cloud is recycled once it is fully past the edge it moves toward. Each edge is 568
            // plus half the scaled width on either side of this object's negated local x.
            if ((cloud[i].transform.localPosition.x >= -this.transform.localPosition.x + 568 + 0.5f * cloud[i].transform.localScale.x * cloud[i].GetComponent<UISprite>().width && cloudToRight[i]) || (cloud[i].transform.localPosition.x <= -this.transform.localPosition.x - 568 - 0.5f * cloud[i].transform.localScale.x * cloud[i].GetComponent<UISprite>().width) && !cloudToRight[i])
            {
                Destroy(cloud[i]);
                cloud[i] = NGUITools.AddChild(this.gameObject, cloudPrefab[Random.Range(0, cloudPrefab.Length)]);
                cloud[i].transform.localScale *= Random.Range(0.6f, 1f);
                // One cloud in four is given depth -1 and the rest depth 1.
                if (Random.Range(0, 4) == 0)
                {
                    cloud[i].GetComponent<UISprite>().depth = -1;
                }
                else
                {
                    cloud[i].GetComponent<UISprite>().depth = 1;
                }
                if (Random.Range(0, 2) == 0)
                {
                    cloudToRight[i] = true;
                    // The new cloud starts just outside the edge opposite its direction. Its y is
                    // between 320 minus the full and 320 minus half the scaled height, and
                    // localScale.x is used for height as well.
                    cloud[i].transform.localPosition = new Vector3(-this.transform.localPosition.x - 568 - 0.5f * cloud[i].transform.localScale.x * cloud[i].GetComponent<UISprite>().width, Random.Range(320 - cloud[i].transform.localScale.x * cloud[i].GetComponent<UISprite>().height, 320 - 0.5f * cloud[i].transform.localScale.x * cloud[i].GetComponent<UISprite>().height), cloud[i].transform.localPosition.z);
                }
                else
                {
                    cloudToRight[i] = false;
                    cloud[i].transform.localPosition = new Vector3(-this.transform.localPosition.x + 568 + 0.5f * cloud[i].transform.localScale.x * cloud[i].GetComponent<UISprite>().width, Random.Range(320 - cloud[i].transform.localScale.x * cloud[i].GetComponent<UISprite>().height, 320 - 0.5f * cloud[i].transform.localScale.x * cloud[i].GetComponent<UISprite>().height), cloud[i].transform.localPosition.z);
                }
                // Speed is in local units per second.
                cloudSpeed[i] = Random.Range(5f, 10f);
            }
            else if (cloudToRight[i])
            {
                // Subtracting Vector3.left moves the cloud in +x, to the right.
                cloud[i].transform.localPosition -= Vector3.left * Time.deltaTime * cloudSpeed[i];
            }
            else
            {
                cloud[i].transform.localPosition += Vector3.left * Time.deltaTime * cloudSpeed[i];
            }
        }
    }
}
