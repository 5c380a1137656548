// Stand-in for spine-unity's components (global namespace, as before spine-unity 3.2): SkeletonRenderer, SkeletonAnimation, SkeletonUtility and SkeletonExtensions; the skeleton is posed and animated, nothing is drawn.
using Spine;
using UnityEngine;

// Holds the skeleton of a Spine character. Its art data (bones, slots, skins, animations) is blank placeholder data
// that the start gives through the internal Add* methods.
public class SkeletonRenderer : MonoBehaviour
{
	internal SkeletonData skeletonData;
	public Skeleton skeleton;

	public SkeletonRenderer()
	{
		skeletonData = new SkeletonData();
		skeleton = new Skeleton(skeletonData);
	}

	internal void AddBone(string boneName)
	{
		skeletonData.AddBone(boneName);
		skeleton.Sync();
	}

	internal void AddSlot(string slotName, string setupAttachment = null)
	{
		skeletonData.AddSlot(slotName, setupAttachment);
		skeleton.Sync();
	}

	internal void AddAttachment(string slotName, string attachmentName, string skinName = null)
	{
		skeletonData.AddAttachment(slotName, attachmentName, skinName);
	}

	internal void AddSkin(string skinName)
	{
		skeletonData.AddSkin(skinName);
	}
}

// Plays the skeleton's animations: time advances each frame by Time.deltaTime * timeScale.
public class SkeletonAnimation : SkeletonRenderer
{
	public Spine.AnimationState state;
	public bool loop;
	public float timeScale = 1f;

	public SkeletonAnimation()
	{
		state = new Spine.AnimationState(skeletonData);
	}

	// An animation of the given length holding the named events at their times (seconds from its start).
	internal void AddAnimation(string animationName, float duration, params (string name, float time)[] events)
	{
		skeletonData.AddAnimation(animationName, duration, events);
	}

	// The animation playing on track 0; setting another name plays it there (looping as `loop` says), null or
	// empty clears the track.
	public string AnimationName
	{
		get
		{
			TrackEntry entry = state.GetCurrent(0);
			return entry == null ? null : entry.animation.name;
		}
		set
		{
			if (value == AnimationName)
				return;
			if (string.IsNullOrEmpty(value))
				state.ClearTrack(0);
			else
				state.SetAnimation(0, value, loop);
		}
	}

	void Update()
	{
		skeleton.Sync();
		state.Update(Time.deltaTime * timeScale);
	}
}

// Holds the transform under which the skeleton's bones are laid out as objects.
public class SkeletonUtility : MonoBehaviour
{
	public Transform boneRoot;
}

public static class SkeletonExtensions
{
	public static void SetColor(this Skeleton skeleton, Color color)
	{
		skeleton.r = color.r;
		skeleton.g = color.g;
		skeleton.b = color.b;
		skeleton.a = color.a;
	}
}
