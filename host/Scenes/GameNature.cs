// (to be written)
using UnityEngine;
using static Host.Build;

namespace Host
{
	internal static partial class Scenes
	{
		static void NatureEvents(GameController gc)
		{
		}
	}
}
