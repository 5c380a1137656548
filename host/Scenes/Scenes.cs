// The scene builders the start registers with the engine stand-in, by scene name.
using UnityEngine;

namespace Host
{
	internal static partial class Scenes
	{
		internal const string Boot = "Boot";

		internal static void Register()
		{
			Engine.sceneBuilders.Clear();
			Engine.sceneBuilders[Boot] = BuildBoot;
			Engine.sceneBuilders[Menu] = BuildMenu;
			Engine.sceneBuilders[Load] = BuildLoad;
			Engine.sceneBuilders[StoryBoard] = BuildStoryBoard;
			Engine.sceneBuilders[Game] = BuildGame;
			Engine.sceneBuilders[EndAnim] = BuildEndAnim;
			RegisterSdkTests();
		}
	}
}
