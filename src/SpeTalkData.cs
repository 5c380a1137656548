using System;

/// <summary>
/// One line of an NPC's scripted conversation (NPC.NPCSpeTalks). Strings start empty, as the
/// engine's serializer leaves them, because the callers test them against string.Empty.
/// </summary>
[Serializable]
public class SpeTalkData
{
	/// <summary>
	/// Localization key of the line; empty for an entry that only runs its actions.
	/// </summary>
	public string speTalkText = string.Empty;
	public bool isPlayerTalk;
	/// <summary>
	/// When set, the line counts as a finished big event (GameController.BigEventFinished).
	/// </summary>
	public bool addSpeEventNum;
	/// <summary>
	/// Name of a GameController method sent when the line is played; empty for none.
	/// </summary>
	public string callFuc = string.Empty;
	/// <summary>
	/// Suffix of the speaker's face sprite name for this line.
	/// </summary>
	public string speMood = string.Empty;
}
