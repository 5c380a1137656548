/*
 * Animates a bone's scale from three-float frames of time, x and y, using the frames field and
 * offset constants inherited from the translate timeline. Key values multiply the setup scale, and
 * the current scale moves toward that target by alpha.
 */
namespace Spine {
	public class ScaleTimeline : TranslateTimeline {
		public ScaleTimeline (int frameCount)
			: base(frameCount) {
		}

		override public void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha) {
			float[] frames = this.frames;
			if (time < frames[0]) return;
			Bone bone = skeleton.bones.Items[boneIndex];

			// frames.Length-3 is the last frame's time, and the two entries after it are its x and
			// y.
			if (time >= frames[frames.Length - 3]) { // Time is after last frame.
				bone.scaleX += (bone.data.scaleX * frames[frames.Length - 2] - bone.scaleX) * alpha;
				bone.scaleY += (bone.data.scaleY * frames[frames.Length - 1] - bone.scaleY) * alpha;
				return;
			}

			// Interpolate between the previous frame and the current frame.
			int frame = Animation.binarySearch(frames, time, 3);
			float prevX = frames[frame - 2], prevY = frames[frame - 1];
			float frameTime = frames[frame];
			float percent = 1 - (time - frameTime) / (frames[frame + PREV_FRAME_TIME] - frameTime);
			// Example: frame 6 is frame number 2, so curve segment 1 is used.
			percent = GetCurvePercent(frame / 3 - 1, percent < 0 ? 0 : (percent > 1 ? 1 : percent));

			bone.scaleX += (bone.data.scaleX * (prevX + (frames[frame + FRAME_X] - prevX) * percent) - bone.scaleX) * alpha;
			bone.scaleY += (bone.data.scaleY * (prevY + (frames[frame + FRAME_Y] - prevY) * percent) - bone.scaleY) * alpha;
		}
	}
}
