/*
 * Keeps a grid of buff icons matched to the player's buffs every frame. Children are named by
 * buffID. Unmatched children are destroyed, existing ones get their time refreshed, and missing
 * ones are built from BuffUIPrefab, using the ID as sprite name.
 */
using UnityEngine;

public class BuffGrid : MonoBehaviour
{
    public Player player;
    public GameObject BuffUIPrefab;
    public Vector3 buffScale;
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    }
    void Update()
    {
        // Matching compares child names to buffID.ToString(), so renaming a child breaks the link.
        foreach (Transform child in transform)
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
            if (transform.FindChild(inst.buffID.ToString()) != null)
            {
                // Time shows rounded to whole seconds; a leftTime of 0 or less shows no number.
                if (inst.leftTime > 0)
                {
                    transform.FindChild(inst.buffID.ToString()).FindChild("time").GetComponent<UILabel>().text = inst.leftTime.ToString("f0");
                }
                else
                {
                    transform.FindChild(inst.buffID.ToString()).FindChild("time").GetComponent<UILabel>().text = string.Empty;
                }
            }
            else
            {
                var go = NGUITools.AddChild(gameObject, BuffUIPrefab);
                go.name = inst.buffID.ToString();
                if (inst.leftTime > 0)
                {
                    go.transform.FindChild("time").GetComponent<UILabel>().text = inst.leftTime.ToString("f0");
                }
                else
                {
                    go.transform.FindChild("time").GetComponent<UILabel>().text = string.Empty;
                }
                go.GetComponent<UISprite>().spriteName = inst.buffID.ToString();
                go.GetComponent<UISprite>().MakePixelPerfect();
                
            }
        }
        // Re-lays the grid after this frame's additions and removals.
        GetComponent<UIGrid>().Reposition();


    }
}
