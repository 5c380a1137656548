/*
 * Starts a looping Spine animation at a random frame and speed, so that copies do not move in
 * sync.
 */
using UnityEngine;

public class RandomAnimTime : MonoBehaviour {

    public float minTimeScale;
    public float maxTimeScale;
	// Use this for initialization
	void Start () {
        // If either bound is left at 0, both fall back to 0.8 and 1.2.
        if (minTimeScale == 0 || maxTimeScale == 0)
        {
            minTimeScale = 0.8f;
            maxTimeScale =1.2f;
        }
        // The start time is a whole frame at 30 fps: a 2-second animation gives frames 0–59, so a
        // start between 0 and about 1.967 seconds.
        GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation", true).Time = Random.Range(0,(int) (GetComponent<SkeletonAnimation>().skeleton.data.FindAnimation("animation").duration*30)) / 30f;
        GetComponent<SkeletonAnimation>().timeScale = Random.Range(minTimeScale,maxTimeScale);
	}	
}
