// Stand-in for the engine's Java side, com.unity3d.player.UnityPlayer: the current activity and its base context, and
// UnitySendMessage, by which the native SDKs answer a named object on a later frame.
using UnityEngine;

namespace Android
{
	internal sealed class UnityPlayer
	{
		internal static readonly Activity currentActivity = new Activity();

		// The message reaches the object's components on the next frame, as the engine's message queue does.
		internal static void UnitySendMessage(string objectName, string methodName, string message)
		{
			Engine.Post(() =>
			{
				GameObject go = GameObject.Find(objectName);
				if (go == null)
					Debug.LogWarning("UnitySendMessage: object " + objectName + " not found");
				else
					go.SendMessage(methodName, message);
			});
		}
	}

	// android.app.Activity: the game's one activity.
	internal sealed class Activity
	{
		readonly Context baseContext = new Context();

		internal Context getBaseContext()
		{
			return baseContext;
		}
	}

	// android.content.Context: what the SDKs are handed to reach the system services.
	internal sealed class Context
	{
	}
}
