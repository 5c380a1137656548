// Helpers the scene builders share: objects with the components, children, names and tags the scripts look up.
// Art is blank: sprites hold only the names the scripts set.
using System;
using UnityEngine;

namespace Host
{
	internal static class Build
	{
		internal static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = null)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
				go.transform.SetParent(parent.transform, false);
			if (tag != null)
				go.tag = tag;
			if (!active)
				go.activeSelfFlag = false;
			return go;
		}

		internal static T Obj<T>(string name, GameObject parent = null, bool active = true, string tag = null) where T : Component
		{
			return Obj(name, parent, active, tag).AddComponent<T>();
		}

		internal static UILabel Label(string name, GameObject parent, string text = "", bool active = true)
		{
			UILabel label = Obj<UILabel>(name, parent, active);
			label.text = text;
			return label;
		}

		internal static UISprite Sprite(string name, GameObject parent, string spriteName = "", bool active = true, int width = 100, int height = 100)
		{
			UISprite sprite = Obj<UISprite>(name, parent, active);
			sprite.spriteName = spriteName;
			sprite.width = width;
			sprite.height = height;
			return sprite;
		}

		// A button: a sprite with a collider and NGUI's UIButton.
		internal static UIButton Button(string name, GameObject parent, bool active = true)
		{
			GameObject go = Sprite(name, parent, "", active).gameObject;
			go.AddComponent<BoxCollider>();
			return go.AddComponent<UIButton>();
		}

		// A tween on the object, from `from` to `to` over `duration`, idle until played.
		internal static TweenAlpha Fade(GameObject go, float from, float to, float duration, bool playing = false)
		{
			TweenAlpha tween = go.AddComponent<TweenAlpha>();
			tween.from = from;
			tween.to = to;
			tween.duration = duration;
			tween.enabled = playing;
			return tween;
		}

		// An asset object: not in the scene, never awake, only copied by Instantiate and NGUITools.AddChild.
		internal static GameObject Prefab(Func<GameObject> build)
		{
			return Engine.Prefab(build);
		}

		internal static void Resource(string path, Func<GameObject> build)
		{
			GameObject prefab = null;
			Resources.Register(path, () => prefab = prefab ?? Prefab(build));
		}
	}
}
