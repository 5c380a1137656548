/*
 * Component that holds one line of player talk text, set in the inspector.
 */
using UnityEngine;

public class PlayerTalk:MonoBehaviour  {

	public string playerTalkText;
}
