/*
 * Keeps a detailed buff list in Grid matched to the player's buffs each frame. It drops rows whose
 * buffID is gone, refreshes the remaining time, and builds rows for new buffs. Name, description,
 * background and icon come from buffInfos and are set only when a row is created.
 */
using UnityEngine;

public class BuffSheet : MonoBehaviour
{
    public Player player;
    public UIGrid Grid;
    public GameObject buffDetailPrefab;

    void Update()
    {
        // Rows are matched by name, which must equal buffID.ToString().
        foreach (Transform child in Grid.transform)
        {
            bool find = false;
            foreach (Buff inst in player.playerBuffs)
            {
                if (inst.buffID.ToString() == child.name)
                {
                    find = true;
                    break;
                }
            }
            if (!find)
            {
                Destroy(child.gameObject);
            }
        }




        foreach (Buff inst in player.playerBuffs)
        {
            if (Grid.transform.FindChild(inst.buffID.ToString()) != null)
            {
                if (inst.leftTime > 0)
                {
                    Grid.transform.FindChild(inst.buffID.ToString()).FindChild("time").GetComponent<UILabel>().text = inst.leftTime.ToString("f0");
                }
                else
                {
                    Grid.transform.FindChild(inst.buffID.ToString()).FindChild("time").GetComponent<UILabel>().text = string.Empty;
                }
            }
            else
            {
                var go = NGUITools.AddChild(Grid.gameObject, buffDetailPrefab);
                go.name = inst.buffID.ToString();
                // buffInfos is indexed by buffID, so every active buff needs an entry. goodBuff
                // selects the row's background sprite.
                if (player.buffInfos[inst.buffID].goodBuff)
                {
                    go.GetComponent<UISprite>().spriteName = "状态增益";
                }
                else
                {
                    go.GetComponent<UISprite>().spriteName = "状态伤害";
                }
                go.transform.FindChild("Name").GetComponent<UILabel>().text = LTLocalization.GetText(player.buffInfos[inst.buffID].name);
                // Prefixes an NGUI [RRGGBB] colour tag by goodBuff. The two-character sequence \n
                // becomes ", " so the text stays on one line.
                go.transform.FindChild("Describe").GetComponent<UILabel>().text = (player.buffInfos[inst.buffID].goodBuff ? "[2C5434]" : "[5E2A2A]") + LTLocalization.GetText(player.buffInfos[inst.buffID].describe).Replace(@"\n", ", ");
                
                if (inst.leftTime > 0)
                {
                    go.transform.FindChild("time").GetComponent<UILabel>().text = inst.leftTime.ToString("f0");
                }
                else
                {
                    go.transform.FindChild("time").GetComponent<UILabel>().text = string.Empty;
                }
                go.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = inst.buffID.ToString();
                go.transform.FindChild("Icon").GetComponent<UISprite>().MakePixelPerfect();
                // Applied after MakePixelPerfect sizes the icon, enlarging it by 1.3.
                go.transform.FindChild("Icon").transform.localScale = Vector3.one * 1.3f;
            }
        }
        // Re-lays rows after this frame's changes.
        Grid.GetComponent<UIGrid>().Reposition();


    }
}
