/*
 * A clickable pickup in the scene. Start settles which item it gives and how many, and while the
 * player holds a press on it, Update checks range and room access and hands out the reward. itemID
 * chooses the kind of reward: non-negative ids are inventory items, -1 is a paper text, -10 to -39
 * go to GetPostCard, and -40 or below unlock a stored index. After a reward the pickup is
 * destroyed or, when endSpriteName is set, left in place as a spent sprite.
 */
using UnityEngine;

public class PickUp : MonoBehaviour
{
    public GameObject player;
    public GameController gameController;
    public int itemID;
    public int[] randomItemIDList;
    public string textInfo;
    public int textInfoID;
    public GameObject destroyAfterPick;
    public GameObject room;
    public bool getRandomItem;
    public int randomAddItemNum;
    public string endSpriteName;
    public string[] pickUpSpeak;
    bool m_bpress;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        // 10% of getRandomItem pickups draw from the food and part types. The third argument is 15
        // plus one per 150 of coveredDistance, doubled 5% of the time, so a distance of 3000 gives
        // 35 or 70. Every other pickup falls back to randomItemIDList when that list is non-empty.
        if (getRandomItem && Random.value < 0.1f)
        {
            itemID = gameController.GetRandomItemID(TypeLimit.foodType | TypeLimit.partType, 0, (Random.value<0.05f?2:1)*(15 + (int)(gameController.coveredDistance / 150f)));
        }
        else if (randomItemIDList.Length != 0)
        {
            itemID = randomItemIDList[Random.Range(0, randomItemIDList.Length)];
        }
        // Rerolled to a value from 0 to the configured number inclusive. The loop below runs once
        // more than this value, so a configured 2 yields 1 to 3 units.
        randomAddItemNum = Random.Range(0, randomAddItemNum + 1);
    }

    void Update()
    {
        if (UICamera.hoveredObject == gameObject)
        {
            // Tints the sprite while it is hovered and keeps its alpha.
            GetComponent<UISprite>().color = new Color(225 / 255f, 200 / 255f, 150 / 255f, GetComponent<UISprite>().color.a);
        }
        // Runs on every frame the press is held, so an out-of-range message repeats until the
        // press is released or the pickup is consumed.
        if (m_bpress)
        {
            if (gameController.GetComponent<GameStartController>() == null)
            {
                // Only the horizontal distance counts.
                if (Mathf.Abs(transform.position.x - player.transform.position.x) < 1.5f)
                {
                    if (room != null && !room.GetComponent<OneRoomController>().doorOpened)
                    {
                        player.GetComponent<Player>().PlayerTalk("得先进入房间才行");
                        return;
                    }
                    if (itemID > -1)
                    {
                        for (int i = 0; i <= randomAddItemNum; i++)
                        {
                            player.GetComponent<Player>().GetItem(itemID, transform.position);
                            // Two start jobs each get a 15% chance of a duplicate of one specific
                            // item. Otherwise there is a 2% chance of an extra unit, redrawn from
                            // randomItemIDList when that list has entries.
                            if (gameController.startJob == "农民" && itemID == 404 && Random.Range(0, 100) < 15)
                            {
                                player.GetComponent<Player>().GetItem(404, transform.position);
                            }
                            else if (gameController.startJob == "建筑工" && itemID == 402 && Random.Range(0, 100) < 15)
                            {
                                player.GetComponent<Player>().GetItem(402, transform.position);
                            }
                            else if (Random.Range(0, 100) < 2)
                            {
                                if (randomItemIDList.Length != 0)
                                {
                                    itemID = randomItemIDList[Random.Range(0, randomItemIDList.Length)];
                                }
                                player.GetComponent<Player>().GetItem(itemID, transform.position);
                            }
                            // Redrawing here lets each unit of a multi-unit pickup be a different
                            // item from the list.
                            if (randomItemIDList.Length != 0)
                            {
                                itemID = randomItemIDList[Random.Range(0, randomItemIDList.Length)];
                            }
                        }
                        if (pickUpSpeak.Length != 0)
                        {
                            player.GetComponent<Player>().PlayerTalk(pickUpSpeak[Random.Range(0, pickUpSpeak.Length)]);
                        }
                        // With an end sprite the object stays in the scene. The animation and this
                        // component are removed, the sprite is swapped while keeping its old
                        // width, and the collider is disabled so it cannot be picked again.
                        if (endSpriteName != string.Empty)
                        {
                            Destroy(GetComponent<UISpriteAnimation>());
                            int width = GetComponent<UISprite>().width;
                            GetComponent<UISprite>().spriteName = endSpriteName;
                            GetComponent<UISprite>().MakePixelPerfect();
                            GetComponent<UISprite>().keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
                            GetComponent<UISprite>().width = width;
                            GetComponent<Collider>().enabled = false;
                            Destroy(this);
                        }
                        else if (destroyAfterPick == null)
                        {
                            Destroy(gameObject);
                        }
                        else
                        {
                            Destroy(destroyAfterPick);
                        }
                    }
                    else if (itemID == -1)
                    {
                        if (textInfoID != -1)
                        {
                            gameController.ShowPaperInfo(textInfoID);
                        }
                        else
                        {
                            gameController.ShowPaperInfo(textInfo);
                        }
                        Destroy(gameObject);
                    }
                    else if (itemID <= -10 && itemID > -40)
                    {
                        gameController.SendMessage("GetPostCard", itemID);
                        if (destroyAfterPick == null)
                        {
                            Destroy(gameObject);
                        }
                        else
                        {
                            Destroy(destroyAfterPick);
                        }
                    }
                    else if (itemID <= -40)
                    {
                        NGUITools.PlaySound(Resources.Load("Sound/paper") as AudioClip);
                        // The index comes from the id: -42 gives 2, which means the PlayerPrefs
                        // key mooncake2 and foodDate entry 79.
                        int recipeIndex = -itemID - 40;
                        string nSentence = string.Empty;
                        // The PlayerPrefs flag marks the index as learned, and a later copy only
                        // shows the repeat message.
                        if (PlayerPrefs.GetInt("mooncake" + recipeIndex.ToString()) == 0)
                        {
                            PlayerPrefs.SetInt("mooncake" + recipeIndex.ToString(), 1);
                            nSentence = LTLocalization.GetText("在捡到的烹饪书上，你学会了新配方：") + LTLocalization.GetText(gameController.foodDate[77 + recipeIndex].name);
                        }
                        else
                        {
                            nSentence = LTLocalization.GetText("你捡到了重复的烹饪书：") + LTLocalization.GetText(gameController.foodDate[77 + recipeIndex].name);
                        }
                        gameController.ShowUpInfo(nSentence);
                        Destroy(gameObject);
                    }
                }
                else
                {
                    player.GetComponent<Player>().PlayerTalk("太远了");
                }
            }
        }
    }

    void OnPress(bool bpress)
    {
        if (!gameController.fighting)
        {
            // A press is only taken outside combat; a release during a fight still ends one.
            m_bpress = bpress;
            // The first accepted press hides the SpeHand child if there is one.
            if (transform.FindChild("SpeHand") != null)
            {
                transform.FindChild("SpeHand").gameObject.SetActive(false);
            }
        }
        else if (!bpress)
        {
            m_bpress = false;
        }
    }
}
