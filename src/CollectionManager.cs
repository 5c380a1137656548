/*
 * Builds the collection screen: Start creates one grid entry per paperText and postcardText slot.
 * Each entry is unlocked or locked according to PlayerPrefs keys "Papertext"+i and "Postcard"+i,
 * and each entry's name is its index. ShowPaperInfo and ShowPostcardInfo fill the paperTextInfo
 * and postcardInfo detail panels for an ID. UnShow closes both panels and runs whenever this
 * component is disabled. OnClick hands control to the root StartMenu's ShowCollection.
 */
using UnityEngine;

using PELTARO;

public class CollectionManager : MonoBehaviour {
    //== Paper Text
    public GameObject slider;
    public UIGrid paperList;
    public GameObject paperPrefab;
    /// <summary>
    /// Localization keys for paper texts. The length sets how many paper entries are built, and an
    /// index is a paper ID.
    /// </summary>
    public string[] paperText;
    public GameObject paperTextInfo;

    public UIGrid postcardList;
    public GameObject postcardPrefab;
    /// <summary>
    /// Only the length is used here: it sets how many postcard entries are built, while their texts
    /// come from ShowPostcardInfo's switch.
    /// </summary>
    public string[] postcardText;
    public GameObject postcardInfo; 
    // Use this for initialization
	void Start () {
        for (int i = 0; i < paperText.Length; i++)
        {
            GameObject tempPaper = NGUITools.AddChild(paperList.gameObject, paperPrefab);
            tempPaper.GetComponent<UIKeyNavigation>().onRight = slider;
            tempPaper.name = i.ToString();
            // Even and odd indices swap the background and question-mark sprites, so neighbouring
            // entries alternate.
            if (i % 2 == 0)
            {
                tempPaper.GetComponent<UISprite>().spriteName = "纸条底1";
                tempPaper.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "问号2";
            }
            else
            {
                tempPaper.GetComponent<UISprite>().spriteName = "纸条底2";
                tempPaper.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "问号1";
            }
            tempPaper.transform.FindChild("Label").GetComponent<UILabel>().text = "纸条编号";
            // The shown number is one-based, so entry 0 displays 1.
            tempPaper.transform.FindChild("Num").GetComponent<UILabel>().text = (i + 1).ToString();
            // GetInt returns 0 for a key that was never stored, so a paper counts as unlocked only
            // after a positive value was saved.
            if (PlayerPrefs.GetInt("Papertext" + i.ToString()) > 0)
            {
                tempPaper.GetComponent<BoxCollider>().enabled = true;
                tempPaper.transform.FindChild("Sprite").gameObject.SetActive(false);
                tempPaper.transform.FindChild("Label").gameObject.SetActive(true);
            }
            else
            {
                // Locked entries lose their collider so they can't be clicked, and they show the
                // question-mark sprite instead of the label.
                tempPaper.GetComponent<BoxCollider>().enabled = false;
                tempPaper.transform.FindChild("Sprite").gameObject.SetActive(true);
                tempPaper.transform.FindChild("Label").gameObject.SetActive(false);
            }
        }
        // Reposition runs after all children are added, so the grid lays them out once.
        paperList.Reposition();

        for (int i = 0; i < postcardText.Length; i++)
        {
            GameObject tempPostcard = NGUITools.AddChild(postcardList.gameObject, postcardPrefab);
            tempPostcard.GetComponent<UIKeyNavigation>().onRight = slider;
            tempPostcard.name = i.ToString();
            if (PlayerPrefs.GetInt("Postcard" + i.ToString()) > 0)
            {
                tempPostcard.GetComponent<BoxCollider>().enabled = true;
                // An unlocked postcard uses its index as its sprite name, so the atlas needs
                // sprites named 0, 1, 2 and so on.
                tempPostcard.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = i.ToString();
                
            }
            else
            {
                tempPostcard.GetComponent<BoxCollider>().enabled = false;
                tempPostcard.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "无";
            }
        }
        postcardList.Reposition();
	}
	
	void OnClick()
    {
        NGUITools.GetRoot(gameObject).GetComponent<StartMenu>().ShowCollection();
        
	}

    void OnDisable()
    {
        // Closing the collection hides both detail panels, so reopening it starts with none shown.
        UnShow();
    }

    public void UnShow()
    {
        paperTextInfo.SetActive(false);
        postcardInfo.SetActive(false);
    }

    public void ShowPaperInfo(int paperID)
    {
        // The unlock check is repeated here, so a call for a locked paper hides the panel instead
        // of showing its text.
        if (PlayerPrefs.GetInt("Papertext" + paperID.ToString()) > 0)
        {
            paperTextInfo.SetActive(true);
            // Text and photo come from the same ID. The text is paperText[paperID] through
            // localization, with literal backslash-n pairs turned into newlines, and the photo is
            // the sprite named by the ID.
            paperTextInfo.transform.FindChild("Label").GetComponent<UILabel>().text = LTLocalization.GetText(paperText[paperID]).Replace("\\n", "\n");
            paperTextInfo.transform.FindChild("Photo").GetComponent<UISprite>().spriteName = paperID.ToString();
        }
        else
            paperTextInfo.SetActive(false);
    }
    public void ShowPostcardInfo(int postcardID)
    {
        // The panel is activated before the switch, so an ID outside 0 to 8 shows it with whatever
        // text it held before.
        postcardInfo.SetActive(true);
        switch (postcardID)
        {
            // Each case sets a headline naming a permanent stat bonus and a flavour line. The
            // bonus itself is not applied here.
            case 0:
                postcardInfo.transform.FindChild("CardText").GetComponent<UILabel>().text = LTLocalization.GetText("你找到了明信片—力量\\n(力量永久+1)").Replace("\\n", "\n");
                postcardInfo.transform.FindChild("CardContent").GetComponent<UILabel>().text = LTLocalization.GetText("保持勇敢，保持强壮—KING");
                break;
            case 1:
                postcardInfo.transform.FindChild("CardText").GetComponent<UILabel>().text = LTLocalization.GetText("你找到了明信片—敏捷\\n(敏捷永久+1)").Replace("\\n", "\n");
                postcardInfo.transform.FindChild("CardContent").GetComponent<UILabel>().text = LTLocalization.GetText("伟大尊贵的国家部长 查比尔 私人收藏");
                break;
            case 2:
                postcardInfo.transform.FindChild("CardText").GetComponent<UILabel>().text = LTLocalization.GetText("你找到了明信片—智力\\n(智力永久+1)").Replace("\\n", "\n");
                postcardInfo.transform.FindChild("CardContent").GetComponent<UILabel>().text = LTLocalization.GetText("嘿 麦克 我发财了！我发财了！");
                break;
            case 3:
                postcardInfo.transform.FindChild("CardText").GetComponent<UILabel>().text = LTLocalization.GetText("你找到了明信片—体质\\n(体质永久+1)").Replace("\\n", "\n");
                postcardInfo.transform.FindChild("CardContent").GetComponent<UILabel>().text = LTLocalization.GetText("天将降大任于是人也");
                break;
            case 4:
                postcardInfo.transform.FindChild("CardText").GetComponent<UILabel>().text = LTLocalization.GetText("你找到了明信片—技能点\\n(技能点永久+1)").Replace("\\n", "\n");
                postcardInfo.transform.FindChild("CardContent").GetComponent<UILabel>().text = LTLocalization.GetText("兄弟，还在那个小破村子教书吗？换个工作吧");
                break;
            case 5:
                postcardInfo.transform.FindChild("CardText").GetComponent<UILabel>().text = LTLocalization.GetText("你找到了明信片—生命\\n(生命上限永久+10)").Replace("\\n", "\n");
                postcardInfo.transform.FindChild("CardContent").GetComponent<UILabel>().text = LTLocalization.GetText("战利品00249号 来自一对母女 也许可以换点钱");
                break;
            case 6:
                postcardInfo.transform.FindChild("CardText").GetComponent<UILabel>().text = LTLocalization.GetText("你找到了明信片—速度\\n(速度永久+5%)").Replace("\\n", "\n");
                postcardInfo.transform.FindChild("CardContent").GetComponent<UILabel>().text = LTLocalization.GetText("速度再快也躲不过死亡啊，我的朋友");
                break;
            case 7:
                postcardInfo.transform.FindChild("CardText").GetComponent<UILabel>().text = LTLocalization.GetText("你找到了明信片—护甲\\n(护甲永久+1)").Replace("\\n", "\n");
                postcardInfo.transform.FindChild("CardContent").GetComponent<UILabel>().text = LTLocalization.GetText("孤立无援时才会明白护甲的可靠之处");
                break;
            case 8:
                postcardInfo.transform.FindChild("CardText").GetComponent<UILabel>().text = LTLocalization.GetText("你找到了明信片—伤害\\n(伤害永久+1)").Replace("\\n", "\n");
                postcardInfo.transform.FindChild("CardContent").GetComponent<UILabel>().text = LTLocalization.GetText("杀戮之潮将近，学会习惯血腥味吧");
                break;
        }
    }
}
