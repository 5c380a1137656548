// The boot scene: the splash (StartAnimController), the quit handler that keeps itself across scenes (QuitManager)
// and the licence check at start (TaptapCheck).
using UnityEngine;
using static Host.Build;

namespace Host
{
	internal static partial class Scenes
	{
		static void BuildBoot()
		{
			GameObject root = Obj("UI Root");
			root.AddComponent<UIRoot>();
			StartAnimController start = Obj<StartAnimController>("StartAnim", root);
			start.startImage = Sprite("StartImage", root, "StartImage", false).gameObject;
			Fade(start.startImage, 1f, 0f, 2f, true);
			start.taptapLogo = Sprite("TaptapLogo", root, "TaptapLogo", false).gameObject;
			Fade(start.taptapLogo, 1f, 0f, 2f, true);

			QuitManager quit = Obj<QuitManager>("QuitManager");
			quit.clearTime = 2f;
			quit.quitMessagePrefab = Prefab(() =>
			{
				GameObject message = Label("QuitMessage", null, "再按一次退出游戏").gameObject;
				message.AddComponent<TranslateLabel>().keepUpdate = true;
				return message;
			});

			Obj<TaptapCheck>("TaptapCheck");
		}
	}
}
