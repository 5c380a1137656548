/*
 * Shakes a camera by jittering its viewport rect by a random offset that decays each frame, with
 * three preset strengths.
 */
using UnityEngine;




public class ShakeCam : MonoBehaviour {
	public Camera cam;
	
	public bool isshakeCamera;
	float shakeTime = 0.1f;
	float shakeDelta = 0.0015f;
    private void StartBigShake()
    {
        isshakeCamera = true;
        shakeDelta = 0.002f;
        shakeTime = 0.1f;
    }

    private void StartShake()
    {
        isshakeCamera = true;
        shakeDelta = 0.001f;
        shakeTime = 0.1f;
    }

    private void StartSmallShake() {
		isshakeCamera = true;
        shakeDelta = 0.0005f;
        shakeTime = 0.1f;
    }
	
	void Update () {
		if (isshakeCamera) {
			// shakeTime starts at 0.1 and is divided by 1.1 per frame, so it drops to 0.002 or
			// below after 42 frames, ending the shake.
			if (shakeTime <= 0.002) {
                // Restores the full-screen viewport so no offset remains.
                cam.rect = new Rect(0, 0, 1, 1);
                isshakeCamera = false;
				shakeTime = 0.1f;
			} else {
                // Each axis is offset by up to shakeDelta*shakeTime*100, e.g. 0.0015*0.1*100 =
                // 0.015 of the screen on the first frame.
                cam.rect = new Rect(shakeDelta * shakeTime * 100 * Random.Range(-1f, 1f), shakeDelta * shakeTime * 100 * Random.Range(-1f, 1f), 1, 1);
                shakeTime /= 1.1f;
			}
		}

	}
}
