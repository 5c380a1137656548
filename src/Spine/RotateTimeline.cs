/*
 * Animates one bone's rotation from keyframes stored as time/angle pairs. Each result is taken
 * relative to the bone's setup rotation and blended toward by alpha. Apply does nothing before the
 * first key and holds the last key past the end. Otherwise it binary-searches for the surrounding
 * pair, eases the fraction through the inherited curve and wraps angle differences into -180..180,
 * so the bone turns the short way round.
 */
namespace Spine {
	public class RotateTimeline : CurveTimeline {
		protected const int PREV_FRAME_TIME = -2;
		protected const int FRAME_VALUE = 1;

		internal int boneIndex;
		internal float[] frames;

		public RotateTimeline (int frameCount)
			: base(frameCount) {
			// Two floats per frame, time then angle, so 3 frames take 6 entries.
			frames = new float[frameCount << 1];
		}

		public int BoneIndex {
			get { return boneIndex; }
			set { boneIndex = value; }
		}

		public float[] Frames {
			get { return frames; }
			set { frames = value; }
		}

		public void SetFrame (int frameIndex, float time, float angle) {
			// Frame 2 becomes offset 4, with its time at 4 and its angle at 5.
			frameIndex <<= 1;
			frames[frameIndex] = time;
			frames[frameIndex + FRAME_VALUE] = angle;
		}

		override public void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha) {
			float[] frames = this.frames;
			if (time < frames[0]) return; // Time is before first frame.

			Bone bone = skeleton.bones.Items[boneIndex];

			if (time >= frames[frames.Length - 2]) { // Time is after last frame.
				// Example: setup 0, last key 350 and current rotation 10 give 340, which wraps to
				// -20, so the bone turns back 20 degrees instead of 340 forward.
				float amount = bone.data.rotation + frames[frames.Length - 1] - bone.rotation;
				while (amount > 180)
					amount -= 360;
				while (amount < -180)
					amount += 360;
				bone.rotation += amount * alpha;
				return;
			}

			// Interpolate between the previous frame and the current frame.
			int frame = Animation.binarySearch(frames, time, 2);
			float prevRotation = frames[frame - 1];
			float frameTime = frames[frame];
			// frame indexes the later key's time and frame-2 the earlier one's. With earlier time
			// 1, later time 2 and time 1.25: 1 - (-0.75)/(-1) = 0.25.
			float percent = 1 - (time - frameTime) / (frames[frame + PREV_FRAME_TIME] - frameTime);
			// frame>>1 is the later frame's number, and minus 1 gives the curve segment that
			// starts at the earlier frame.
			percent = GetCurvePercent((frame >> 1) - 1, percent < 0 ? 0 : (percent > 1 ? 1 : percent));

			// The first wrap takes the shortest turn between the two keys. The second wrap (after
			// the target is made absolute) takes the shortest turn from the current rotation.
			float amount2 = frames[frame + FRAME_VALUE] - prevRotation;
			while (amount2 > 180)
				amount2 -= 360;
			while (amount2 < -180)
				amount2 += 360;
			amount2 = bone.data.rotation + (prevRotation + amount2 * percent) - bone.rotation;
			while (amount2 > 180)
				amount2 -= 360;
			while (amount2 < -180)
				amount2 += 360;
			bone.rotation += amount2 * alpha;
		}
	}
}
