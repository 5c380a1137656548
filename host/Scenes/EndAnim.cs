// The "EndAnim" scene (EndAnimController): the ending movie, which plays nothing here, then the menu.
using UnityEngine;
using static Host.Build;

namespace Host
{
	internal static partial class Scenes
	{
		internal const string EndAnim = "EndAnim";

		static void BuildEndAnim()
		{
			GameObject root = Obj("UI Root");
			root.AddComponent<UIRoot>();
			Obj<EndAnimController>("EndAnim", root);
		}
	}
}
