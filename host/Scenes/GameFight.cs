// Fights in the "Game" scene: the fight menus (attack styles, defence, charged crit, start and unarmed confirmation),
// the NPC info panel, the damage text, the Spine figure of a person with the animations and events the fight reads,
// and the air raid that bombs the road.
using System;
using System.Collections.Generic;
using UnityEngine;
using static Host.Build;

namespace Host
{
	internal static partial class Scenes
	{
		static void FightUI(GameObject gameUI, GameController gc, Player player)
		{
			// Defence and the charged crit; the attack styles slide in while a fight lasts.
			gc.atkMenu = Obj("AtkMenu", gameUI, false);
			GameButton("DefenceButton", gc.atkMenu, gc.DefenceButtonClicked);
			UIButton crit = GameButton("CritButton", gc.atkMenu, gc.PlayerHandCritAttack);
			Tweens(crit.gameObject, typeof(TweenScale));
			CritButtonFuc critFuc = crit.gameObject.AddComponent<CritButtonFuc>();
			critFuc.player = player;
			critFuc.critBar = Sprite("CritBar", crit.gameObject, "Bar", true, 100, 10);
			gc.fightChoice = Obj("FightChoice", gc.atkMenu, false);
			Tweens(gc.fightChoice, typeof(TweenPosition));
			UIPlayTween slide = gc.fightChoice.AddComponent<UIPlayTween>();
			slide.enableIfDisabled = true;
			slide.disableWhenFinished = UIPlayTween.DisableCondition.DisableAfterReverse;
			gc.atkInfoText = new UILabel[4];
			string[] styles = { "普通", "快攻", "重击", "防守" };
			for (int i = 0; i < 4; i++)
			{
				GameObject tab = Sprite("Tab " + i, gc.fightChoice, "Tab").gameObject;
				tab.AddComponent<BoxCollider>();
				UIToggle toggle = tab.AddComponent<UIToggle>();
				toggle.group = 1;
				toggle.onChange.Add(() => gc.AtkButtonClicked(tab));
				Label("Label", tab, styles[i]);
				gc.atkInfoText[i] = Label("Damage", tab);
				Label("HitRate", tab);
			}
			gc.fightChoice.transform.FindChild("Tab 0").GetComponent<UIToggle>().Set(true, false);
			gc.fightButton = new GameObject[0];

			// The start button and its animation; unarmed, a confirmation comes first.
			UIButton start = GameButton("StartFightButton", gameUI, gc.StartFightButtonClicked, false);
			gc.startFightButton = start.gameObject;
			Tweens(gc.startFightButton, typeof(TweenScale));
			gc.startFightButton.GetComponent<TweenScale>().onFinished.Add(gc.StartFightAnimFinished);
			gc.startFightButton.AddComponent<UIPlayTween>();
			gc.startFightAnim = Obj<SkeletonAnimation>("StartFightAnim", gc.startFightButton);
			gc.startFightAnim.AddAnimation("start", 0.5f);
			gc.startFightAnim.AddAnimation("end", 0.5f);
			gc.sureStartFightMenu = Panel("SureStartFightMenu", gameUI, false);
			Label("Text", gc.sureStartFightMenu, "赤手空拳开战吗？");
			GameButton("Sure", gc.sureStartFightMenu, gc.SureStartFightButtonClicked);
			GameButton("NotSure", gc.sureStartFightMenu, gc.NotSureStartFightButtonClicked);
			gc.critIcon = Panel("CritIcon", gameUI, false);
			Tweens(gc.critIcon, typeof(TweenScale));
			gc.critIcon.AddComponent<UIPlayTween>();
		}

		// The panel over a hovered NPC or the enemy: name, main attribute, danger, and for a scientist hp and stats.
		static GameObject NPCInfoPanel(GameObject gameUI)
		{
			GameObject npcUI = Obj("NPCUI", gameUI);
			GameObject info = Obj("NPCUIObject", npcUI, false);
			foreach (string label in new[] { "hpPer", "enemyInfo", "enemyDetail", "NPCname", "DangerText" })
				Label(label, info);
			NPCInfoUI bars = info.AddComponent<NPCInfoUI>();
			bars.hpBar = Sprite("HpBar", info, "Bar", true, 200, 16);
			bars.hpDownBar = Sprite("HpDownBar", info, "Bar", true, 200, 16);
			return npcUI;
		}

		// A number over a hit figure: it grows (more for a crit) and goes away.
		static GameObject DamageText()
		{
			return Prefab(() =>
			{
				GameObject text = Label("DamageText", null).gameObject;
				TweenScale grow = text.AddComponent<TweenScale>();
				grow.from = Vector3.one;
				grow.to = Vector3.one * 1.2f;
				grow.duration = 0.3f;
				text.AddComponent<DestroyAfterTime>().lifeTime = 1f;
				return text;
			});
		}

		// Blood is laid under the "root" bone object of the skeleton's bone root, as spine-unity lays out bones.
		static void BoneRoot(SkeletonAnimation skeleton)
		{
			GameObject boneRoot = Obj("SkeletonUtility-Root", skeleton.gameObject);
			Obj("root", boneRoot);
			skeleton.gameObject.AddComponent<SkeletonUtility>().boneRoot = boneRoot.transform;
		}

		// A person's Spine figure: swings ("Attack1", "Attack2", "Crit") hold the "Attack" event, "Miss" the "Miss"
		// event; the weapon slot and the bone root.
		static SkeletonAnimation PersonSkeleton(GameObject parent)
		{
			SkeletonAnimation skeleton = Obj<SkeletonAnimation>("Skeleton", parent);
			foreach (string anim in new[] { "Idle", "Walk", "Happy", "Stop" })
				skeleton.AddAnimation(anim, 1f);
			skeleton.AddAnimation("Attack1", 0.8f, ("Attack", 0.4f));
			skeleton.AddAnimation("Attack2", 0.8f, ("Attack", 0.5f));
			skeleton.AddAnimation("Crit", 0.9f, ("Attack", 0.5f));
			skeleton.AddAnimation("Miss", 0.8f, ("Miss", 0.4f));
			skeleton.AddAnimation("Hit", 0.4f);
			skeleton.AddAnimation("Die", 1f);
			skeleton.AddSlot("left hand item");
			for (int i = 0; i < 30; i++)
				skeleton.AddAttachment("left hand item", i.ToString());
			BoneRoot(skeleton);
			skeleton.loop = true;
			skeleton.AnimationName = "Idle";
			parent.AddComponent<FootStepPrinter>();
			Obj("EventIconPos", parent).transform.localPosition = new Vector3(0f, 220f, 0f);
			return skeleton;
		}

		// An air raid over a stretch of road: bombs fall on its points in turn, each blast hurting whoever is near.
		static void AirRaidEvent()
		{
			RoadEvent("空袭", () =>
			{
				GameObject raid = EventPoint("空袭", "头顶传来飞机的轰鸣");
				raid.GetComponent<EventPointData>().forceStop = false;
				AirBombController bombs = raid.AddComponent<AirBombController>();
				bombs.bombPos = new Transform[4];
				for (int i = 0; i < 4; i++)
				{
					bombs.bombPos[i] = Obj("BombPos" + i, raid).transform;
					bombs.bombPos[i].localPosition = new Vector3(-450f + 300f * i, 0f, 0f);
				}
				bombs.bombDamage = new[] { 8, 15 };
				bombs.timeSpan = 1.5f;
				bombs.explosionPrefab = Prefab(() =>
				{
					GameObject blast = Sprite("Explosion", null, "Explosion").gameObject;
					blast.AddComponent<AudioSource>();
					blast.AddComponent<DestroyAfterTime>().lifeTime = 1f;
					return blast;
				});
				bombs.shadowPrefab = Prefab(() =>
				{
					GameObject shadow = Sprite("BombShadow", null, "Shadow").gameObject;
					Tweens(shadow, typeof(TweenScale));
					shadow.AddComponent<DestroyAfterTime>();
					return shadow;
				});
				return raid;
			});
		}
	}
}
