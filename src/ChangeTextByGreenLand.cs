/*
 * Rewrites this object's UILabel every frame with one of two localized exit prompts, chosen by the
 * inspector-assigned gameController's firstGreenLandFinished flag.
 */
using UnityEngine;

using PELTARO;

public class ChangeTextByGreenLand : MonoBehaviour {
    public GameController gameController;

	// Update is called once per frame
	void Update () {
        if (gameController.firstGreenLandFinished)
        {
            this.GetComponent<UILabel>().text = LTLocalization.GetText("确认离开游戏吗？\\n(游戏会自动存档)").Replace("\\n", "\n");
        }
        else
        {
            this.GetComponent<UILabel>().text = LTLocalization.GetText("你还未完成教程阶段，因此无法存档，确认离开游戏吗？");
        }
	}
}
