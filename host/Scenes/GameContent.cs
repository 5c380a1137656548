// The "Game" scene's content in its plainest working form: four worlds, the item tables at the sizes the code
// indexes (a few real entries, placeholders made in a loop for the rest), weathers, grounds, tutorials, buffs,
// little events and the event prefabs the road places.
using System;
using System.Collections.Generic;
using UnityEngine;
using static Host.Build;

namespace Host
{
	internal static partial class Scenes
	{
		/// <summary>
		/// Four worlds, index-aligned with the names and tips arrays, so world i gets names[i] and
		/// tips[i]. All share the rates, and only world 1 has rebel traps, at 0.1. worldHouseID 7
		/// is the house entry's index in the event list RoadContent builds.
		/// </summary>
		static WorldInfo[] Worlds()
		{
			string[] names = { "荒漠", "战区", "雪原", "海岸" };
			string[] tips = { "荒漠的尽头是一片战区", "穿过战区就能看到雪山", "翻过雪原就是海岸", "营地就在海岸边" };
			WorldInfo[] worlds = new WorldInfo[4];
			for (int i = 0; i < worlds.Length; i++)
			{
				WorldInfo w = new WorldInfo();
				w.worldName = names[i];
				w.worldDescribe = names[i] + "的公路";
				w.eventRate = 0.6f;
				w.NPCRate = 0.3f;
				w.enemyRate = 0.2f;
				w.worldHouseID = new[] { 7 };
				w.worldHouseRate = 0.15f;
				w.worldNearDecorationNum = 1;
				w.worldNearDecorationYPos = -200;
				w.worldMiddleDecorationYPosMin = 0;
				w.worldMiddleDecorationYPosMax = 50;
				w.endLoadingText = tips[i];
				w.signRate = 0f;
				w.rebelTrapRate = i == 1 ? 0.1f : 0f;
				worlds[i] = w;
			}
			return worlds;
		}

		/// <summary>
		/// Each call makes a new one-clip array, so no two fields share a clip object; BlankArt
		/// takes element 0 for a single clip field.
		/// </summary>
		static AudioClip[] Sounds(string name)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			return new[] { clip };
		}

		/// <summary>
		/// Thirty-one weapons from one formula, and slots 0 and 1 are then renamed. Below 20,
		/// equipType is 0 and sideNum is 70; from 20 on, the type cycles 3, 1, 2, since i = 20
		/// gives 1 + 20 % 3 = 3. With integer division, i = 10 gives mainMinNum 1 + 10 / 4 = 3 and
		/// mainMaxNum 3 + 10 / 3 = 6.
		/// </summary>
		static WeaponData[] Weapons()
		{
			WeaponData[] table = new WeaponData[31];
			for (int i = 0; i < table.Length; i++)
			{
				WeaponData w = new WeaponData();
				w.name = "武器" + i;
				w.weight = 2f;
				w.value = 5 + i % 20;
				w.detail = string.Empty;
				w.equipType = i < 20 ? 0 : 1 + i % 3;
				w.mainMinNum = 1 + i / 4;
				w.mainMaxNum = 3 + i / 3;
				w.sideNum = w.equipType == 0 ? 70 : 0;
				w.weaponSpeed = 1f;
				w.mainAttriEff = 1;
				w.attackSound = Sounds("Sound/Attack");
				table[i] = w;
			}
			table[0].name = "木棍";
			table[1].name = "小刀";
			return table;
		}

		/// <summary>
		/// Arguments go in the order food, water, hp, mood, then value and the optional ateLeftID.
		/// Every food starts with addBuffID 0.
		/// </summary>
		static FoodData Food(string name, int food, int water, int hp, int mood, float value, int left = 0)
		{
			FoodData f = new FoodData();
			f.name = name;
			f.weight = 0.5f;
			f.value = value;
			f.detail = string.Empty;
			f.gainFood = food;
			f.gainWater = water;
			f.gainHp = hp;
			f.gainMood = mood;
			f.ateLeftID = left;
			f.addBuffID = 0;
			return f;
		}

		static FoodData[] Foods()
		{
			// All 84 slots first get a filler with food 10 and value 3 + i % 15 (i = 20 gives 8);
			// the named entries then replace single slots.
			FoodData[] table = new FoodData[84];
			for (int i = 0; i < table.Length; i++)
				table[i] = Food("食物" + i, 10, 0, 0, 0, 3 + i % 15);
			table[0] = Food("瓶装水", 0, 40, 0, 0, 5, 400);
			table[1] = Food("面包", 30, 0, 0, 2, 5);
			table[3] = Food("罐头", 35, 5, 0, 5, 8);
			table[5] = Food("咖啡", 0, 10, 0, 5, 6);
			table[5].addBuffID = 36;
			table[5].buffTime = 60;
			table[14] = Food("绷带", 0, 0, 20, 0, 6);
			table[63] = Food("腐烂的食物", 5, 0, -5, -10, 1);
			table[63].unRotten = true;
			// Slots 77 to 83 become 月饼1 to 月饼7 through i - 76, each with unRotten set.
			for (int i = 77; i <= 83; i++)
			{
				table[i] = Food("月饼" + (i - 76), 25, 0, 0, 10, 8);
				table[i].unRotten = true;
			}
			return table;
		}

		static PartData[] Parts()
		{
			// Twenty-eight parts with value 2 + i % 10 (i = 13 gives 5); some are renamed, and
			// slot 5 is also marked as a toy.
			PartData[] table = new PartData[28];
			for (int i = 0; i < table.Length; i++)
			{
				PartData p = new PartData();
				p.name = "零件" + i;
				p.weight = 1f;
				p.value = 2 + i % 10;
				p.detail = string.Empty;
				table[i] = p;
			}
			table[0].name = "空瓶子";
			table[3].name = "硬币";
			table[4].name = "草";
			table[26].name = "撬锁器";
			table[5].name = "玩具车";
			table[5].isToy = true;
			table[27].name = "路障";
			return table;
		}

		/// <summary>
		/// Three weathers in a fixed order: clear, sand, rain. worldLimit holds one flag per world,
		/// so sand is allowed in worlds 0 and 1, rain in 1 to 3, and clear in all four.
		/// </summary>
		static Weather[] Weathers(GameObject parent)
		{
			Weather clear = new Weather();
			clear.weatherName = string.Empty;
			clear.weatherSpeed = 1f;
			clear.weatherLastTime = 120f;
			clear.startPlayerSpeak = new string[0];
			clear.endPlayerSpeak = new string[0];
			clear.addBuffID = -1;
			clear.worldLimit = new[] { true, true, true, true };
			Weather sand = new Weather();
			sand.weatherName = "沙尘暴";
			sand.weatherPrefab = WeatherEffect("SandStorm", parent);
			sand.weatherSpeed = 0.7f;
			sand.weatherLastTime = 60f;
			sand.startPlayerSpeak = new[] { "起风沙了" };
			sand.endPlayerSpeak = new[] { "风沙停了" };
			sand.addBuffID = 22;
			sand.worldLimit = new[] { true, true, false, false };
			Weather rain = new Weather();
			rain.weatherName = "暴雨";
			rain.weatherPrefab = WeatherEffect("Rain", parent);
			rain.weatherSpeed = 0.8f;
			rain.weatherLastTime = 60f;
			rain.startPlayerSpeak = new[] { "下雨了" };
			rain.endPlayerSpeak = new[] { "雨停了" };
			rain.addBuffID = 23;
			rain.worldLimit = new[] { false, true, true, true };
			return new[] { clear, sand, rain };
		}

		static GameObject WeatherEffect(string name, GameObject parent)
		{
			// Each effect carries an AudioSource, a WeatherSPEController and one emitter of 50 to
			// 80, with start and end times of 3.
			GameObject go = Obj(name, parent, false);
			go.AddComponent<AudioSource>();
			WeatherSPEController effect = go.AddComponent<WeatherSPEController>();
			ParticleEmitter emitter = go.AddComponent<ParticleEmitter>();
			emitter.minEmission = 50f;
			emitter.maxEmission = 80f;
			effect.emitters = new[] { emitter };
			effect.startTime = 3f;
			effect.endTime = 3f;
			return go;
		}

		static GroundData Ground(string name, float speed, float mood)
		{
			GroundData g = new GroundData();
			g.name = name;
			g.speedEff = speed;
			g.moodEff = mood;
			g.baseDistance = 100f;
			g.worldLimit = new[] { true, true, true, true };
			return g;
		}

		static List<BuffInfo> BuffInfos()
		{
			List<BuffInfo> list = new List<BuffInfo>();
			// Forty buffs, good at even indexes and not good at odd ones.
			for (int i = 0; i < 40; i++)
			{
				BuffInfo b = new BuffInfo();
				b.name = "状态" + i;
				b.describe = string.Empty;
				b.goodBuff = i % 2 == 0;
				list.Add(b);
			}
			return list;
		}

		static PlayerSelfText SelfText()
		{
			PlayerSelfText t = new PlayerSelfText();
			// Every string[] field first gets the same default line, and the four below then
			// overwrite theirs; the reverse order would lose them.
			foreach (System.Reflection.FieldInfo f in typeof(PlayerSelfText).GetFields())
				if (f.FieldType == typeof(string[]))
					f.SetValue(t, new[] { "我需要休息一下" });
			t.hpLowText = new[] { "我受伤了" };
			t.foodLowText = new[] { "好饿" };
			t.waterLowText = new[] { "好渴" };
			t.moodLowText = new[] { "心情很差" };
			return t;
		}

		/// <summary>
		/// haveEffect is true only when an attribute is given; effectRate is 5 for every choice.
		/// </summary>
		static EventChoice Choice(string text, string call, Attributes attribute = Attributes.None, int baseChance = 100, int leftTimes = 0)
		{
			EventChoice c = new EventChoice();
			c.choiceText = text;
			c.choiceDescribe = string.Empty;
			c.callSpeFuc = call;
			c.effectAttri = attribute;
			c.haveEffect = attribute != Attributes.None;
			c.effectRate = 5;
			c.baseChance = baseChance;
			c.leftTimes = leftTimes;
			c.successDescribe = new string[0];
			c.failDescribe = new string[0];
			return c;
		}

		static List<LittleEventData> LittleEvents()
		{
			List<LittleEventData> list = new List<LittleEventData>();
			// Thirty-two identical little events, each with one search choice on inte at 60 and
			// leftTimes 1.
			for (int i = 0; i < 32; i++)
			{
				LittleEventData e = new LittleEventData();
				e.littleEventName = "小事件" + i;
				e.baseDescribe = new[] { "路边有些东西" };
				e.meetFuc = string.Empty;
				e.meetPlayerSpeak = string.Empty;
				e.eventChoices = new[] { Choice("搜索", "SearchGarbage", Attributes.inte, 60, 1) };
				list.Add(e);
			}
			return list;
		}
	}
}
