// The "Load" scene (Loading): the loading tip and dots, then the next scene; and "StoryBoard"
// (StoryBoardController): the opening story's Spine clips with their captions.
using System.Collections.Generic;
using UnityEngine;
using static Host.Build;

namespace Host
{
	internal static partial class Scenes
	{
		/// <summary>
		/// Scene names shared as constants, so callers load scenes by these strings.
		/// </summary>
		internal const string Load = "Load";
		internal const string StoryBoard = "StoryBoard";

		static void BuildLoad()
		{
			GameObject root = Obj("UI Root");
			root.AddComponent<UIRoot>();
			Loading loading = Obj<Loading>("Loading", root);
			// Both labels are children of root, not of the Loading object.
			loading.progressText = Label("Progress", root);
			loading.loadingText = Label("Tip", root);
		}

		static void BuildStoryBoard()
		{
			GameObject root = Obj("UI Root");
			root.AddComponent<UIRoot>();
			StoryBoardController story = Obj<StoryBoardController>("StoryBoard", root);
			story.playSpeed = 1f;
			story.startAnimation = new List<GameObject>();
			for (int i = 0; i < 3; i++)
			{
				// Three story clips start inactive. Each plays its "animation" once because loop
				// is false.
				SkeletonAnimation clip = Obj<SkeletonAnimation>("Story" + i, root, false);
				clip.AddAnimation("animation", 4f, ("step", 1f));
				clip.loop = false;
				clip.AnimationName = "animation";
				story.startAnimation.Add(clip.gameObject);
			}
			story.startStory = new List<StoryTextData>();
			string[] captions = { "战争爆发了", "我和家人在逃难中失散", "我必须活下去，找到他们" };
			for (int i = 0; i < captions.Length; i++)
			{
				StoryTextData caption = new StoryTextData();
				caption.storyText = captions[i];
				// Caption i appears at 4·i: 0, 4 and 8. This is the same step as the 4 given to
				// each clip's animation, so each caption lines up with its clip.
				caption.showTime = 4f * i;
				story.startStory.Add(caption);
			}
			story.storyLabel = Label("StoryText", root);
			Fade(story.storyLabel.gameObject, 0f, 1f, 1f);
			UIButton skip = Button("Skip", root);
			Label("Label", skip.gameObject, "跳过").gameObject.AddComponent<TranslateLabel>();
			// Skip calls StoryBoardController.Skip directly.
			skip.onClick.Add(story.Skip);
		}
	}
}
