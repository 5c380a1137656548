// Stand-in for the Spine runtime (3.0-3.4 era): skeleton data, bones, slots, skins, animations with events, the animation state and curve timelines; nothing is drawn.
using System;
using System.Collections.Generic;

namespace Spine
{
	// A list whose backing array is open to the caller, as the runtime's own is.
	public class ExposedList<T>
	{
		public T[] Items;
		internal int Count;

		internal ExposedList()
		{
			Items = new T[4];
		}

		internal void Add(T item)
		{
			if (Count == Items.Length)
				Array.Resize(ref Items, Items.Length * 2);
			Items[Count++] = item;
		}
	}

	// Setup pose of a bone.
	public class BoneData
	{
		internal string name;
		internal float x, y;
		public float rotation;
		public float scaleX = 1f;
		public float scaleY = 1f;

		internal BoneData(string name)
		{
			this.name = name;
		}
	}

	public class Bone
	{
		public BoneData data;
		internal float x, y;
		public float rotation;
		public float scaleX;
		public float scaleY;

		internal Bone(BoneData data)
		{
			this.data = data;
			x = data.x;
			y = data.y;
			rotation = data.rotation;
			scaleX = data.scaleX;
			scaleY = data.scaleY;
		}
	}

	internal class SlotData
	{
		internal string name;
		internal string attachmentName;

		internal SlotData(string name, string attachmentName)
		{
			this.name = name;
			this.attachmentName = attachmentName;
		}
	}

	// A slot of a skeleton: shows at most one attachment.
	public class Slot
	{
		internal SlotData data;
		internal Attachment attachment;

		internal Slot(SlotData data)
		{
			this.data = data;
		}
	}

	// A named image (or other attachment) that a slot can show; placeholder art data here.
	public class Attachment
	{
		internal string Name;

		internal Attachment(string name)
		{
			Name = name;
		}
	}

	// A named set of attachments per slot.
	internal class Skin
	{
		internal string name;
		internal readonly List<string> slotNames = new List<string>();
		internal readonly List<Attachment> attachments = new List<Attachment>();

		internal Skin(string name)
		{
			this.name = name;
		}

		internal void AddAttachment(string slotName, Attachment attachment)
		{
			slotNames.Add(slotName);
			attachments.Add(attachment);
		}

		internal Attachment GetAttachment(string slotName, string attachmentName)
		{
			for (int i = 0; i < attachments.Count; i++)
				if (slotNames[i] == slotName && attachments[i].Name == attachmentName)
					return attachments[i];
			return null;
		}
	}

	public class EventData
	{
		readonly string name;

		internal EventData(string name)
		{
			this.name = name;
		}

		public string Name
		{
			get { return name; }
		}
	}

	// An event fired while an animation plays.
	public class Event
	{
		readonly EventData data;
		internal float time;

		internal Event(EventData data, float time)
		{
			this.data = data;
			this.time = time;
		}

		public EventData Data
		{
			get { return data; }
		}
	}

	public class Animation
	{
		public string name;
		public float duration;
		// Keys of the event timeline, ordered by time.
		internal readonly List<Event> events = new List<Event>();

		internal Animation(string name, float duration)
		{
			this.name = name;
			this.duration = duration;
		}

		// For frames stored as groups of `step` values, the first one being the time: the index of the first frame
		// whose time is after target. The caller makes sure target is past the first frame and before the last.
		public static int binarySearch(float[] values, float target, int step)
		{
			int low = 1;
			int high = values.Length / step - 1;
			while (low < high)
			{
				int middle = (low + high) >> 1;
				if (values[middle * step] > target)
					high = middle;
				else
					low = middle + 1;
			}
			return low * step;
		}
	}

	// The art data of a skeleton: bones, slots, skins, events and animations.
	public class SkeletonData
	{
		internal readonly List<BoneData> bones = new List<BoneData>();
		internal readonly List<SlotData> slots = new List<SlotData>();
		internal readonly List<Skin> skins = new List<Skin>();
		internal readonly List<EventData> events = new List<EventData>();
		internal readonly List<Animation> animations = new List<Animation>();
		internal Skin defaultSkin = new Skin("default");

		internal SkeletonData()
		{
		}

		public Animation FindAnimation(string animationName)
		{
			if (animationName == null)
				throw new ArgumentNullException("animationName");
			foreach (Animation animation in animations)
				if (animation.name == animationName)
					return animation;
			return null;
		}

		internal BoneData FindBone(string boneName)
		{
			foreach (BoneData bone in bones)
				if (bone.name == boneName)
					return bone;
			return null;
		}

		internal SlotData FindSlot(string slotName)
		{
			foreach (SlotData slot in slots)
				if (slot.name == slotName)
					return slot;
			return null;
		}

		internal Skin FindSkin(string skinName)
		{
			if (skinName == defaultSkin.name)
				return defaultSkin;
			foreach (Skin skin in skins)
				if (skin.name == skinName)
					return skin;
			return null;
		}

		internal EventData FindEvent(string eventName)
		{
			foreach (EventData data in events)
				if (data.Name == eventName)
					return data;
			return null;
		}

		// For the start, which gives each skeleton its placeholder art data.
		internal BoneData AddBone(string boneName)
		{
			BoneData bone = FindBone(boneName);
			if (bone == null)
			{
				bone = new BoneData(boneName);
				bones.Add(bone);
			}
			return bone;
		}

		// A slot, showing setupAttachment (if given) at setup; that attachment is put in the default skin.
		internal void AddSlot(string slotName, string setupAttachment = null)
		{
			if (FindSlot(slotName) == null)
				slots.Add(new SlotData(slotName, setupAttachment));
			if (setupAttachment != null)
				AddAttachment(slotName, setupAttachment);
		}

		// An attachment that the slot can show, in the named skin (the default skin when none is named).
		internal void AddAttachment(string slotName, string attachmentName, string skinName = null)
		{
			if (FindSlot(slotName) == null)
				slots.Add(new SlotData(slotName, null));
			Skin skin = skinName == null ? defaultSkin : FindSkin(skinName);
			if (skin == null)
			{
				skin = new Skin(skinName);
				skins.Add(skin);
			}
			if (skin.GetAttachment(slotName, attachmentName) == null)
				skin.AddAttachment(slotName, new Attachment(attachmentName));
		}

		internal void AddSkin(string skinName)
		{
			if (FindSkin(skinName) == null)
				skins.Add(new Skin(skinName));
		}

		// An animation of the given length holding the named events at their times.
		internal Animation AddAnimation(string animationName, float duration, params (string name, float time)[] events)
		{
			Animation animation = new Animation(animationName, duration);
			foreach ((string name, float time) e in events)
			{
				EventData data = FindEvent(e.name);
				if (data == null)
				{
					data = new EventData(e.name);
					this.events.Add(data);
				}
				animation.events.Add(new Event(data, e.time));
			}
			animation.events.Sort((a, b) => a.time.CompareTo(b.time));
			animations.RemoveAll(a => a.name == animationName);
			animations.Add(animation);
			return animation;
		}
	}

	// The posed skeleton of one object.
	public class Skeleton
	{
		public SkeletonData data;
		public ExposedList<Bone> bones = new ExposedList<Bone>();
		internal ExposedList<Slot> slots = new ExposedList<Slot>();
		internal Skin skin;
		internal float r = 1f, g = 1f, b = 1f;
		public float a = 1f;

		internal Skeleton(SkeletonData data)
		{
			this.data = data;
			Sync();
		}

		// Takes in the bones and slots that the data gained since (the start may give them after the skeleton is made).
		internal void Sync()
		{
			for (int i = bones.Count; i < data.bones.Count; i++)
				bones.Add(new Bone(data.bones[i]));
			for (int i = slots.Count; i < data.slots.Count; i++)
			{
				Slot slot = new Slot(data.slots[i]);
				slots.Add(slot);
				if (slot.data.attachmentName != null)
					slot.attachment = GetAttachment(i, slot.data.attachmentName);
			}
		}

		public Bone FindBone(string boneName)
		{
			if (boneName == null)
				throw new ArgumentNullException("boneName");
			Sync();
			for (int i = 0; i < bones.Count; i++)
				if (bones.Items[i].data.name == boneName)
					return bones.Items[i];
			return null;
		}

		public Slot FindSlot(string slotName)
		{
			if (slotName == null)
				throw new ArgumentNullException("slotName");
			Sync();
			for (int i = 0; i < slots.Count; i++)
				if (slots.Items[i].data.name == slotName)
					return slots.Items[i];
			return null;
		}

		int FindSlotIndex(string slotName)
		{
			Sync();
			for (int i = 0; i < slots.Count; i++)
				if (slots.Items[i].data.name == slotName)
					return i;
			return -1;
		}

		// The named attachment for the slot, from the current skin, else the default skin; null when there is none.
		public Attachment GetAttachment(string slotName, string attachmentName)
		{
			return GetAttachment(FindSlotIndex(slotName), attachmentName);
		}

		Attachment GetAttachment(int slotIndex, string attachmentName)
		{
			if (attachmentName == null)
				throw new ArgumentNullException("attachmentName");
			if (slotIndex < 0)
				return null;
			string slotName = slots.Items[slotIndex].data.name;
			if (skin != null)
			{
				Attachment attachment = skin.GetAttachment(slotName, attachmentName);
				if (attachment != null)
					return attachment;
			}
			return data.defaultSkin.GetAttachment(slotName, attachmentName);
		}

		// Shows the named attachment in the slot (null shows nothing); an unknown slot or attachment throws.
		public void SetAttachment(string slotName, string attachmentName)
		{
			if (slotName == null)
				throw new ArgumentNullException("slotName");
			int index = FindSlotIndex(slotName);
			if (index < 0)
				throw new Exception("Slot not found: " + slotName);
			Attachment attachment = null;
			if (attachmentName != null)
			{
				attachment = GetAttachment(index, attachmentName);
				if (attachment == null)
					throw new Exception("Attachment not found: " + attachmentName + ", for slot: " + slotName);
			}
			slots.Items[index].attachment = attachment;
		}

		// Changes the skin; with no skin before, each slot shows its setup attachment from the new skin if it has one.
		public void SetSkin(string skinName)
		{
			Skin newSkin = data.FindSkin(skinName);
			if (newSkin == null)
				throw new ArgumentException("Skin not found: " + skinName, "skinName");
			Sync();
			if (skin == null)
			{
				for (int i = 0; i < slots.Count; i++)
				{
					string name = slots.Items[i].data.attachmentName;
					if (name == null)
						continue;
					Attachment attachment = newSkin.GetAttachment(slots.Items[i].data.name, name);
					if (attachment != null)
						slots.Items[i].attachment = attachment;
				}
			}
			else
			{
				// Slots showing an attachment of the old skin show the new skin's one of the same name.
				for (int i = 0; i < slots.Count; i++)
				{
					Slot slot = slots.Items[i];
					if (slot.attachment == null || skin.GetAttachment(slot.data.name, slot.attachment.Name) != slot.attachment)
						continue;
					Attachment attachment = newSkin.GetAttachment(slot.data.name, slot.attachment.Name);
					if (attachment != null)
						slot.attachment = attachment;
				}
			}
			skin = newSkin;
		}
	}

	// An animation playing on a track.
	public class TrackEntry
	{
		public Animation animation;
		internal int trackIndex;
		internal bool loop;
		internal float time;
		// Time at the last update; -1 before the first, so events at time 0 fire.
		internal float lastTime = -1f;

		internal TrackEntry(int trackIndex, Animation animation, bool loop)
		{
			this.trackIndex = trackIndex;
			this.animation = animation;
			this.loop = loop;
		}

		// Where the animation is, in seconds from its start.
		public float Time
		{
			get { return time; }
			set { time = value; }
		}
	}

	// Plays animations on tracks and raises their events.
	public class AnimationState
	{
		public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);

		public event EventDelegate Event;

		internal SkeletonData data;
		internal readonly List<TrackEntry> tracks = new List<TrackEntry>();

		internal AnimationState(SkeletonData data)
		{
			this.data = data;
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			if (trackIndex < 0 || trackIndex >= tracks.Count)
				return null;
			return tracks[trackIndex];
		}

		// Replaces what the track plays; an animation the skeleton lacks throws, as in the runtime.
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			Animation animation = data.FindAnimation(animationName);
			if (animation == null)
				throw new ArgumentException("Animation not found: " + animationName, "animationName");
			while (tracks.Count <= trackIndex)
				tracks.Add(null);
			TrackEntry entry = new TrackEntry(trackIndex, animation, loop);
			tracks[trackIndex] = entry;
			return entry;
		}

		internal void ClearTrack(int trackIndex)
		{
			if (trackIndex >= 0 && trackIndex < tracks.Count)
				tracks[trackIndex] = null;
		}

		// Advances every track by delta seconds: fires the events passed on the way (each loop again), then ends the
		// non-looping entries that passed their duration.
		internal void Update(float delta)
		{
			TrackEntry[] entries = tracks.ToArray();
			List<Event> fired = new List<Event>();
			List<int> firedTracks = new List<int>();
			foreach (TrackEntry entry in entries)
			{
				if (entry == null)
					continue;
				float lastTime = entry.lastTime;
				entry.time += delta;
				float time = entry.time;
				entry.lastTime = time;
				float duration = entry.animation.duration;
				int firstLoop = 0, lastLoop = 0;
				if (entry.loop && duration > 0f)
				{
					firstLoop = Math.Max(0, (int)Math.Floor(lastTime / duration));
					lastLoop = (int)Math.Floor(time / duration);
				}
				for (int loop = firstLoop; loop <= lastLoop; loop++)
				{
					foreach (Event e in entry.animation.events)
					{
						float at = loop * duration + e.time;
						if (at > lastTime && at <= time && (entry.loop || e.time <= duration))
						{
							fired.Add(e);
							firedTracks.Add(entry.trackIndex);
						}
					}
				}
			}
			for (int i = 0; i < fired.Count; i++)
			{
				EventDelegate handler = Event;
				if (handler != null)
					handler(this, firedTracks[i], fired[i]);
			}
			foreach (TrackEntry entry in entries)
			{
				if (entry == null || entry.loop || entry.time < entry.animation.duration)
					continue;
				if (GetCurrent(entry.trackIndex) == entry)
					tracks[entry.trackIndex] = null;
			}
		}
	}

	// A timeline whose values between keys follow a curve (linear, stepped or Bezier) per key.
	public abstract class CurveTimeline
	{
		const float LINEAR = 0f, STEPPED = 1f, BEZIER = 2f;
		const int BEZIER_SAMPLES = 9;
		// Per frame but the last: the curve type, then for a Bezier curve BEZIER_SAMPLES (x, y) points.
		const int BEZIER_SIZE = 1 + BEZIER_SAMPLES * 2;
		readonly float[] curves;

		protected CurveTimeline(int frameCount)
		{
			if (frameCount <= 0)
				throw new ArgumentException("frameCount must be > 0: " + frameCount, "frameCount");
			curves = new float[(frameCount - 1) * BEZIER_SIZE];
		}

		public abstract void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha);

		internal void SetLinear(int frameIndex)
		{
			curves[frameIndex * BEZIER_SIZE] = LINEAR;
		}

		internal void SetStepped(int frameIndex)
		{
			curves[frameIndex * BEZIER_SIZE] = STEPPED;
		}

		// A cubic Bezier from (0,0) to (1,1) with control points (cx1,cy1) and (cx2,cy2), kept as sampled points.
		internal void SetCurve(int frameIndex, float cx1, float cy1, float cx2, float cy2)
		{
			int i = frameIndex * BEZIER_SIZE;
			curves[i++] = BEZIER;
			for (int n = 1; n <= BEZIER_SAMPLES; n++)
			{
				float t = n / (float)(BEZIER_SAMPLES + 1);
				float u = 1f - t;
				float w1 = 3f * u * u * t, w2 = 3f * u * t * t, w3 = t * t * t;
				curves[i++] = w1 * cx1 + w2 * cx2 + w3;
				curves[i++] = w1 * cy1 + w2 * cy2 + w3;
			}
		}

		// The eased fraction for a linear fraction between frame frameIndex and the next one.
		public float GetCurvePercent(int frameIndex, float percent)
		{
			percent = percent < 0f ? 0f : (percent > 1f ? 1f : percent);
			int i = frameIndex * BEZIER_SIZE;
			float type = curves[i];
			if (type == LINEAR)
				return percent;
			if (type == STEPPED)
				return 0f;
			i++;
			float prevX = 0f, prevY = 0f;
			for (int n = 0; n < BEZIER_SAMPLES; n++, i += 2)
			{
				float x = curves[i];
				if (x >= percent)
				{
					if (x == prevX)
						return curves[i + 1];
					return prevY + (curves[i + 1] - prevY) * (percent - prevX) / (x - prevX);
				}
				prevX = x;
				prevY = curves[i + 1];
			}
			if (prevX >= 1f)
				return 1f;
			return prevY + (1f - prevY) * (percent - prevX) / (1f - prevX);
		}
	}

	// Moves a bone: keys are (time, x, y), offsets from the setup position.
	public class TranslateTimeline : CurveTimeline
	{
		protected const int PREV_FRAME_TIME = -3;
		protected const int FRAME_X = 1;
		protected const int FRAME_Y = 2;

		public int boneIndex;
		public float[] frames;

		protected TranslateTimeline(int frameCount)
			: base(frameCount)
		{
			frames = new float[frameCount * 3];
		}

		internal void SetFrame(int frameIndex, float time, float x, float y)
		{
			frameIndex *= 3;
			frames[frameIndex] = time;
			frames[frameIndex + FRAME_X] = x;
			frames[frameIndex + FRAME_Y] = y;
		}

		public override void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha)
		{
			float[] frames = this.frames;
			if (time < frames[0])
				return;
			Bone bone = skeleton.bones.Items[boneIndex];
			if (time >= frames[frames.Length - 3])
			{
				bone.x += (bone.data.x + frames[frames.Length - 2] - bone.x) * alpha;
				bone.y += (bone.data.y + frames[frames.Length - 1] - bone.y) * alpha;
				return;
			}
			int frame = Animation.binarySearch(frames, time, 3);
			float prevX = frames[frame - 2], prevY = frames[frame - 1];
			float frameTime = frames[frame];
			float percent = 1 - (time - frameTime) / (frames[frame + PREV_FRAME_TIME] - frameTime);
			percent = GetCurvePercent(frame / 3 - 1, percent);
			bone.x += (bone.data.x + prevX + (frames[frame + FRAME_X] - prevX) * percent - bone.x) * alpha;
			bone.y += (bone.data.y + prevY + (frames[frame + FRAME_Y] - prevY) * percent - bone.y) * alpha;
		}
	}
}
