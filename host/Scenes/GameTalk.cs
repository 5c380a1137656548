// Talk in the "Game" scene: the NPCs with scripted talks (the chef's quiz, the teacher's questions, the king who
// arm-wrestles), the child and the beggar who take gifts, the stranger whose talk fills the screen, and the
// full-screen dialogue panel (VerySpeTalk).
using System;
using System.Collections.Generic;
using UnityEngine;
using static Host.Build;

namespace Host
{
	internal static partial class Scenes
	{
		// One line of a scripted talk: who says it, and the handler it runs.
		static SpeTalkData Line(string text, bool player = false, string call = "", string mood = "")
		{
			SpeTalkData line = new SpeTalkData();
			line.speTalkText = text;
			line.isPlayerTalk = player;
			line.callFuc = call;
			line.speMood = mood;
			return line;
		}

		static GameObject Talker(string name, SpeTalkData[] talks, params EventChoice[] choices)
		{
			GameObject go = Person(name, false, choices);
			NPC npc = go.GetComponent<NPC>();
			npc.speTalk = talks.Length > 0;
			npc.NPCSpeTalks = new List<SpeTalkData>(talks);
			return go;
		}

		static void TalkEvents()
		{
			RoadEvent("壮壮", () => Talker("壮壮", new[]
			{
				Line("叔叔，你饿不饿？"),
				Line("有点饿了", true),
				Line("爸爸说客人可以吃壮壮煮的肉，你是客人吗？", false, "FinishTalkChef")
			}, Choice("交谈", "TalkNPC")));
			RoadEvent("老师", () =>
			{
				GameObject teacher = Talker("老师", new[]
				{
					Line("我是村里的老师，孩子们问了我好多问题"),
					Line("你见多识广，能帮我回答吗？", false, "TeacherQ1")
				}, Choice("交谈", "TalkNPC"));
				teacher.GetComponent<NPC>().NPCTalkText = new[] { "孩子们还在等答案" };
				return teacher;
			});
			RoadEvent("KING", () =>
			{
				GameObject king = Talker("KING", new[]
				{
					Line("我是这片沙漠里最强壮的男人！"),
					Line("看得出来", true),
					Line("敢和我比比腕力吗？赢了有奖品！", false, "FinishKingTalk")
				}, Choice("交谈", "TalkNPC"));
				king.GetComponent<NPC>().NPCSelfSpeak = new[] { "...", "...", "..." };
				return king;
			});
			RoadEvent("难民儿童", () => Person("难民儿童", false, Choice("交谈", "TalkNPC"), Choice("给食物", "GiveChildFood"), Choice("给玩具", "GiveChildToy")));
			RoadEvent("乞丐", () => Person("乞丐", false, Choice("交谈", "TalkNPC"), Choice("施舍", "GiveChildFood")));
			RoadEvent("陌生人", () =>
			{
				GameObject stranger = Talker("陌生人", new[]
				{
					Line("你也是从营地逃出来的？"),
					Line("是的，我要回家", true, "", "开心"),
					Line("往西走吧，路上小心强盗", false, "", "严肃"),
					Line("谢谢", true)
				}, Choice("交谈", "TalkNPC"));
				stranger.GetComponent<NPC>().verySpeTalk = true;
				return stranger;
			});
		}

		// The full-screen dialogue: the hero's face and line on the left, the NPC's on the right; a tap shows the next
		// line, Skip runs through them.
		static GameObject VerySpeTalkPanel(GameObject root)
		{
			GameObject panel = Panel("VerySpeTalkUI", root, false);
			panel.AddComponent<BoxCollider>();
			VerySpeTalk talk = panel.AddComponent<VerySpeTalk>();
			talk.face1 = Face("Face1", panel);
			talk.face2 = Face("Face2", panel);
			talk.talkText1 = TalkLine("Talk1", panel);
			talk.talkText2 = TalkLine("Talk2", panel);
			GameButton("Skip", panel, talk.SkipButtonClicked);
			return panel;
		}

		static GameObject Face(string name, GameObject parent)
		{
			GameObject face = Sprite(name, parent, "").gameObject;
			Tweens(face, typeof(TweenColor), typeof(TweenScale));
			return face;
		}

		static GameObject TalkLine(string name, GameObject parent)
		{
			GameObject back = Sprite(name, parent, "TalkBack").gameObject;
			Fade(back, 0f, 1f, 0.2f);
			UILabel text = Label("Text", back);
			text.gameObject.AddComponent<TypewriterEffect>();
			return text.gameObject;
		}
	}
}
