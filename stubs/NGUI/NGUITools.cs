// Stand-in for NGUI's NGUITools helpers and its RealTime clock; PlaySound plays nothing (there is no audio device).
using UnityEngine;

public static class NGUITools
{
	// A copy of the prefab under parent, at the parent's origin with scale one, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		if (go != null && parent != null)
			PlaceUnder(go, parent);
		return go;
	}

	// A new child object named "Sprite" holding a UISprite of that atlas and sprite, drawn above the widgets already
	// under parent.
	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
	{
		int depth = -1;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>())
			if (w.depth > depth)
				depth = w.depth;
		GameObject child = new GameObject("Sprite");
		PlaceUnder(child, go);
		UISprite sprite = child.AddComponent<UISprite>();
		sprite.width = 100;
		sprite.height = 100;
		sprite.depth = depth + 1;
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	static void PlaceUnder(GameObject go, GameObject parent)
	{
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	// The topmost object above go (go itself when it has no parent).
	public static GameObject GetRoot(GameObject go)
	{
		Transform t = go.transform;
		while (t.parent != null)
			t = t.parent;
		return t.gameObject;
	}

	// Tells the widgets under go that their parent changed; nothing is laid out or drawn here.
	public static void MarkParentAsChanged(GameObject go)
	{
	}

	// There is no audio device: nothing is played and no AudioSource is made.
	public static AudioSource PlaySound(AudioClip clip)
	{
		return null;
	}

	public static AudioSource PlaySound(AudioClip clip, float volume)
	{
		return null;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
			go.SetActive(state);
	}
}

// Stand-in for NGUI's RealTime: time that ignores Time.timeScale.
public class RealTime : MonoBehaviour
{
	public static float deltaTime
	{
		get { return Time.unscaledDeltaTime; }
	}
}
