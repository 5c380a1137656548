// The "Game" scene's item menus: the bag (ItemMenu with its grid, cells, sort button, equipment slots and the craft
// menu), the item introduction with its two hold buttons, the status menu (HudMenu), the buff sheet and grid, the
// trade and gamble panels, the paper and postcard panels and the bag button's tween; and their content:
// craft recipes, skills, buffs, postcards, the pick-ups the road places and a trader.
using System.Collections.Generic;
using UnityEngine;
using static Host.Build;

namespace Host
{
	internal static partial class Scenes
	{
		// The bag's back, where the scene had NGUI's drag-scroll surface: it takes the press that ItemMenu sends to its
		// parent after rebuilding the list. Nothing scrolls here.
		sealed class BagBack : MonoBehaviour
		{
			void OnPress(bool pressed)
			{
			}
		}

		static readonly string[] skillTexts =
		{
			"铁壁:抵抗率+10", "强健:生命上限+20", "急救:药品效果+20%", "连击:连击率+10", "铁拳:徒手暴击伤害+10%", "乐观:心情恢复+20%",
			"灵动:闪避率+10", "健步:移动速度+0.1", "好学:经验+15%", "蛮力:力量伤害+10%", "灵巧:敏捷伤害+10%", "熟练:行动成功率+10%",
			"致命:暴击伤害+20%", "天赋:属性点+2", "吃货:饮食效果+20%", "精准:命中+10%", "狙击:暴击率+10", "耐饥:饥渴速度-20%",
			"狂暴:伤害+10%", "坚韧:护甲+10%", "再生:生命恢复+20%"
		};
		static readonly string[] postcardNames = { "力量明信片", "敏捷明信片", "智力明信片", "体质明信片", "技能明信片", "生命明信片", "速度明信片", "护甲明信片", "伤害明信片" };
		// Buffs the item jobs meet: id, name, description, good or bad.
		static readonly (int, string, string, bool)[] buffTexts =
		{
			(9, "夜晚", "视野变差", false), (14, "信使", "找到了信件", true), (22, "沙尘", "食物持续下降", false), (23, "淋雨", "心情持续下降", false),
			(29, "眼花", "行动成功率-40%\\n命中-40%", false), (30, "超重", "移速减半", false), (31, "严重超重", "移速大减", false), (36, "提神", "心情恢复+30%\\n移速+0.05", true)
		};

		// An item shown by its id: the object's name is the id, its Icon the id's sprite.
		static GameObject ItemSlot(string name, GameObject parent, bool active = true)
		{
			GameObject slot = Sprite(name, parent, "物品合成列表底", active, 90, 90).gameObject;
			slot.AddComponent<BoxCollider>().size = new Vector3(90f, 90f, 1f);
			slot.AddComponent<ItemIntroduction>();
			Sprite("Icon", slot);
			return slot;
		}

		// One of the item introduction's two buttons: held, it repeats the action its label names.
		static GameObject HoldButton(string name, GameObject parent, GameController gc)
		{
			GameObject button = Button(name, parent, false).gameObject;
			HoldButtonFuc hold = button.AddComponent<HoldButtonFuc>();
			hold.gameController = gc;
			hold.cover = Sprite("Cover", button, "Cover");
			hold.startHoldTime = 0.5f;
			hold.reduceHoldTime = 0.1f;
			hold.minHoldTime = 0.2f;
			Label("Label", button);
			return button;
		}

		static void BuildItemMenus(GameObject gameUI, GameObject hud, GameController gc, Player player)
		{
			// The bag: weight and tool levels, the item list, the sort button, the equipment slots and the craft menu.
			GameObject bag = Panel("ItemMenu", gameUI, false);
			Fade(bag, 0f, 1f, 0.2f);
			bag.AddComponent<BagBack>();
			gc.itemMenu = bag;
			ItemUI itemUI = bag.AddComponent<ItemUI>();
			itemUI.player = player;
			itemUI.weightText = Label("Weight", bag);
			itemUI.handcartLevelSprite = Sprite("Handcart", bag);
			itemUI.potLevelSprite = Sprite("Pot", bag);
			itemUI.workshopLevelSprite = Sprite("Workshop", bag);
			itemUI.torchLevelSprite = Sprite("Torch", bag);
			itemUI.itemScrollBar = Obj("ItemScrollBar", bag);
			GameObject list = Obj("ItemList", bag);
			list.AddComponent<UIScrollView>();
			ItemMenu items = list.AddComponent<ItemMenu>();
			UIGrid grid = Obj<UIGrid>("Items", list);
			grid.maxPerLine = 5;
			grid.cellWidth = grid.cellHeight = 100f;
			items.itemGrid = grid.gameObject;
			items.itemScrollBar = itemUI.itemScrollBar.AddComponent<UIScrollBar>();
			items.itemPrefab = Prefab(() =>
			{
				GameObject cell = ItemSlot("Item", null);
				cell.tag = "SimpleItem";
				Sprite("NumBack", cell, "NumBack", false);
				Label("Num", cell);
				return cell;
			});
			UIButton sort = GameButton("SortButton", bag, null);
			sort.onClick.Add(() => items.SortItemMenu(sort));
			items.sortButton = sort.gameObject;
			player.itemList = list;

			GameObject equip = Obj("Equip", bag);
			UILabel weaponName = Label("WeaponName", equip), weaponDescribe = Label("WeaponDescribe", equip);
			string[] slots = { "Weapon", "Head", "Body", "Side" };
			for (int i = 0; i < slots.Length; i++)
			{
				EquipUI slot = ItemSlot(slots[i], equip).AddComponent<EquipUI>();
				slot.equipSlotType = i;
				slot.weaponName = weaponName;
				slot.weaponDescribe = weaponDescribe;
			}

			CraftItemMenu craft = Obj<CraftItemMenu>("CraftUI", Obj("CraftObjs", bag));
			GameObject craftUI = craft.gameObject;
			craft.craftRecipes = Recipes();
			craft.nowShowRecipeID = -1;
			craft.craftOut = ItemSlot("CraftOut", craftUI, false);
			craft.craftOut.AddComponent<CraftItemInteract>();
			Label("Num", craft.craftOut);
			craft.craftItem = new GameObject[3];
			for (int i = 0; i < craft.craftItem.Length; i++)
			{
				craft.craftItem[i] = ItemSlot("Need" + i, craftUI, false);
				craft.craftItem[i].AddComponent<CraftItemInteract>();
				Sprite("NotEnoughItem", craft.craftItem[i], "NotEnough", false);
			}
			craft.craftButton = GameButton("CraftButton", craftUI, craft.StartCraft).gameObject;
			craft.recipeLists = new GameObject[4];
			for (int i = 0; i < craft.recipeLists.Length; i++)
				craft.recipeLists[i] = Obj<UIGrid>("Recipes" + i, craftUI).gameObject;
			craft.recipeItemPrefab = Prefab(() =>
			{
				GameObject card = ItemSlot("Recipe", null);
				card.AddComponent<CraftItemUI>();
				return card;
			});
			craft.craftScrollBar = Obj<UIScrollBar>("CraftScrollBar", craftUI);
			craft.disableColor = Color.gray;
			player.craftItem = craft;

			// The item introduction: the selected item's texts and the two hold buttons whose labels name the action.
			GameObject intro = Sprite("ItemIntroductionUI", gameUI, "ItemIntroduction", true, 300, 240).gameObject;
			intro.AddComponent<BoxCollider>();
			Fade(intro, 0f, 1f, 0.1f);
			foreach (string text in new[] { "Name", "Type", "Weight", "Describe", "Detail", "Rot" })
				Label(text, intro);
			ItemIntroductionUI introUI = intro.AddComponent<ItemIntroductionUI>();
			introUI.LButton = HoldButton("LButton", intro, gc);
			introUI.RButton = HoldButton("RButton", intro, gc);
			introUI.Mask = Sprite("Mask", gameUI, "Mask").gameObject;
			UISprite black = Sprite("ItemBlack", gameUI, "Black");
			black.alpha = 0f;
			introUI.blackAnim = Fade(black.gameObject, 0f, 0.5f, 0.2f);
			introUI.itemArrow = Sprite("ItemArrow", intro, "Arrow").gameObject;
			introUI.craftController = craft;
			introUI.LeftX = -120f;
			introUI.RightX = 120f;
			introUI.UpY = 130f;
			introUI.DownY = -130f;

			// The status menu: attributes and their + buttons, the skill panel, postcards and the run's details.
			GameObject status = Panel("HudMenu", gameUI, false);
			Fade(status, 0f, 1f, 0.2f);
			gc.hudMenu = player.hudMenu = status;
			HudMenu menu = status.AddComponent<HudMenu>();
			menu.player = player;
			menu.lvText = Label("Level", status);
			menu.expText = Label("Exp", status);
			menu.expBar = Sprite("ExpBar", status, "Bar", true, 20, 200);
			menu.attriPointText = Label("AttriPoint", status);
			menu.skillPointText = Label("SkillPoint", status);
			menu.skillPoint = Sprite("SkillPointIcon", status, "SkillPoint", false).gameObject;
			menu.playerDetails = Label("Details", status);
			menu.infamyBlood = Sprite("InfamyBlood", status, "Blood");
			menu.difLabel = Label("Difficulty", status);
			menu.dayLabel = Label("Day", status);
			GameObject job = Sprite("Job", status, "Job").gameObject;
			job.AddComponent<BoxCollider>();
			job.AddComponent<ShowDescribeText>();
			menu.jobLabel = Label("JobLabel", job);
			menu.strText = Label("Str", status);
			menu.aglText = Label("Agl", status);
			menu.inteText = Label("Inte", status);
			menu.conText = Label("Con", status);
			menu.tempStr = Label("TempStr", status);
			menu.tempAgl = Label("TempAgl", status);
			menu.tempInte = Label("TempInte", status);
			menu.tempCon = Label("TempCon", status);
			menu.tempAttriPlus = Color.green;
			menu.tempAttriMinus = Color.red;
			GameObject[] plus = new GameObject[4];
			string[] plusNames = { "StrPlus", "AglPlus", "IntePlus", "ConPlus" };
			for (int i = 0; i < plus.Length; i++)
			{
				GameObject button = plus[i] = GameButton(plusNames[i], status, null, false).gameObject;
				button.GetComponent<UIButton>().onClick.Add(() => player.AttriPlus(button));
			}
			menu.strPlus = plus[0];
			menu.aglPlus = plus[1];
			menu.intePlus = plus[2];
			menu.conPlus = plus[3];
			menu.hudClose = GameButton("Close", status, gc.HudButtonClicked).gameObject;
			GameButton("SkillButton", status, menu.EnableSkillMenu);
			menu.skillMenu = Obj("SkillPanel", status, false);
			menu.skillButtons = Obj("SkillButtons", menu.skillMenu);
			for (int i = 0; i < 21; i += 3)
			{
				GameObject group = Obj(i.ToString(), menu.skillButtons);
				Sprite("SkillLock", group, "Lock");
				Sprite("Back", group, "SkillBack");
				for (int j = i; j < i + 3; j++)
				{
					GameObject slot = Obj(j.ToString(), group);
					GameObject icon = Sprite("SkillIcon", slot, "Skill" + j).gameObject;
					icon.AddComponent<BoxCollider>();
					ShowDescribeText describe = icon.AddComponent<ShowDescribeText>();
					describe.nameInfo = skillTexts[j].Split(':')[0];
					describe.describeInfo = skillTexts[j].Split(':')[1];
					Tweens(icon, typeof(TweenScale));
					Sprite("SkillState", slot);
					Sprite("SkillLittlePlus", slot, "+");
				}
			}
			menu.PostCards = Obj("PostCards", status);
			for (int i = 0; i < postcardNames.Length; i++)
			{
				GameObject card = Sprite(i.ToString(), menu.PostCards, "PostCardBack").gameObject;
				Label("Label", card, postcardNames[i]);
				GameObject found = GameButton(i.ToString(), card, null, false).gameObject;
				found.GetComponent<UISprite>().spriteName = "PostCard" + i;
				found.GetComponent<UIButton>().onClick.Add(() => gc.ShowPostCardButton(found));
			}

			// Buffs: the icons on the HUD (a tap opens the sheet) and the sheet with their names and times.
			GameObject sheet = Panel("BuffSheet", gameUI, false);
			Fade(sheet, 0f, 1f, 0.2f);
			gc.buffSheet = sheet;
			BuffSheet buffSheet = sheet.AddComponent<BuffSheet>();
			buffSheet.player = player;
			buffSheet.Grid = Obj<UIGrid>("Grid", sheet);
			buffSheet.buffDetailPrefab = Prefab(() =>
			{
				GameObject detail = Sprite("BuffDetail", null).gameObject;
				Label("Name", detail);
				Label("Describe", detail);
				Label("time", detail);
				Sprite("Icon", detail);
				return detail;
			});
			GameButton("Close", sheet, gc.BuffButtonClicked);
			gc.buffGrid = Obj("BuffGrid", hud);
			gc.buffGrid.AddComponent<UIGrid>();
			gc.buffGrid.AddComponent<BoxCollider>();
			gc.buffGrid.AddComponent<BuffUI>();
			BuffGrid buffGrid = gc.buffGrid.AddComponent<BuffGrid>();
			buffGrid.BuffUIPrefab = Prefab(() =>
			{
				GameObject buff = Sprite("Buff", null, "Buff").gameObject;
				Label("time", buff);
				return buff;
			});
			buffGrid.buffScale = Vector3.one;
			foreach ((int id, string name, string text, bool good) in buffTexts)
			{
				player.buffInfos[id].name = name;
				player.buffInfos[id].describe = text;
				player.buffInfos[id].goodBuff = good;
			}

			// The bag button plays its tween when the icon of a got item (the player's getitemUIPrefab) reaches it.
			Tweens(gc.itemButton, typeof(TweenScale));
			gc.itemButton.AddComponent<UIPlayTween>();
		}

		// The trade and gamble panels an NPC's choices open, and the paper and postcard panels of the pick-ups.
		static void BuildItemPanels(GameObject gameUI, GameController gc)
		{
			GameObject trade = Panel("NPCTradeUI", gameUI, false);
			ItemSlot("playerTradeItem", trade);
			ItemSlot("npcTradeItem", trade);
			Sprite("NotEnoughItem", trade, "NotEnough", false);
			Label("playerItemNum", trade);
			Label("npcItemNum", trade);
			Label("TradeValue", trade, "", false);
			GameObject points = Obj("Points", trade);
			for (int i = 0; i < 5; i++)
				Sprite(i.ToString(), points, "没选中");
			foreach (string sign in new[] { "+", "-" })
			{
				GameObject button = GameButton(sign, trade, null).gameObject;
				button.GetComponent<UIButton>().onClick.Add(() => gc.TradeChangeButtonClicked(button));
			}
			gc.tradeButton = GameButton("TradeButton", trade, gc.TradeConfirmed);
			GameButton("Cancel", trade, gc.TradeCanceled);
			gc.NPCTradeUI = trade;

			GameObject gamble = Panel("NPCGambleUI", gameUI, false);
			Label("LeftTime", gamble);
			foreach (string die in new[] { "PlayerNum", "NPCNum" })
				Tweens(Sprite(die, gamble, "1").gameObject, typeof(TweenScale));
			gc.NPCGambleItem = ItemSlot("NPCGambleItem", gamble);
			Tweens(gc.NPCGambleItem, typeof(TweenScale));
			GameButton("GambleButton", gamble, gc.GambleConfirmed);
			GameButton("Cancel", gamble, gc.GambleCanceled);
			gc.NPCGambleUI = gamble;

			// The paper stays active: its sheet slides in and its collider turns on while a note is read.
			GameObject paper = Obj("PaperUI", gameUI);
			paper.AddComponent<BoxCollider>().enabled = false;
			paper.AddComponent<AudioSource>();
			paper.AddComponent<PaperUI>();
			Sprite("back", paper, "Black", false);
			GameObject sheet = Sprite("Paper", paper, "Paper", true, 400, 500).gameObject;
			TweenPosition slide = sheet.AddComponent<TweenPosition>();
			slide.from = sheet.transform.localPosition = new Vector3(0f, -800f, 0f);
			slide.to = Vector3.zero;
			slide.duration = 0.3f;
			slide.enabled = false;
			Label("PaperText", sheet);
			Sprite("Photo", sheet, "", false);
			gc.paperUI = paper;

			GameObject postCard = Panel("PostCardUI", gameUI, false);
			Label("CardText", postCard);
			Label("CardContent", postCard);
			GameObject close = Sprite("Close", postCard, "Close").gameObject;
			close.AddComponent<BoxCollider>();
			close.AddComponent<ClosePostCard>();
			gc.postCardUI = postCard;
		}

		static CraftRecipe Recipe(int made, float seconds, params int[] used)
		{
			CraftRecipe r = new CraftRecipe();
			r.itemCraftedID = made;
			r.itemCraftedNum = 1;
			r.costTime = seconds;
			r.itemUsedID = new[] { -1, -1, -1 };
			used.CopyTo(r.itemUsedID, 0);
			return r;
		}

		// A knife from two parts; the workshop's first level (602) from two parts, which allows dismantling; a
		// mooncake for each recipe book, shown once its book is found.
		static CraftRecipe[] Recipes()
		{
			List<CraftRecipe> list = new List<CraftRecipe> { Recipe(1, 2f, 401, 402), Recipe(602, 3f, 402, 402) };
			for (int i = 1; i <= 6; i++)
			{
				CraftRecipe cake = Recipe(277 + i, 1f, 201, 404);
				cake.isMoonCake = true;
				cake.MoonCakeID = i;
				list.Add(cake);
			}
			return list.ToArray();
		}

		// What the road places besides its events: items (one of a list for the parts), postcards, a rolling grass
		// tuft, and beside some events a paper or a recipe book.
		static void PickupContent(GameController gc)
		{
			GameObject paper = PickupPrefab("Paper", -1, "纸条上写着：水井边有人");
			paper.GetComponent<PickUp>().textInfoID = -1;
			gc.paperPrefab = paper;
			gc.mooncakePrefab = PickupPrefab("CookBook", -41);
			GameObject parts = PickupPrefab("Parts", 401);
			parts.GetComponent<PickUp>().randomItemIDList = new[] { 401, 402, 403 };
			GameObject card = PickupPrefab("PostCard", -10);
			card.GetComponent<PickUp>().randomItemIDList = new[] { -10, -11, -12, -13, -14, -15, -16, -17, -18 };
			GameObject grass = Prefab(() =>
			{
				GameObject tuft = Sprite("RollGrass", null, "RollGrass", true, 80, 80).gameObject;
				tuft.AddComponent<BoxCollider>().size = new Vector3(80f, 80f, 1f);
				Tweens(Sprite("sprite", tuft, "Grass").gameObject, typeof(TweenScale));
				tuft.AddComponent<RollGrassGo>().scrollSpeed = 30f;
				return tuft;
			});
			GameObject food = PickupPrefab("Food", 201);
			food.GetComponent<PickUp>().randomItemIDList = new[] { 201, 203, 205 };
			gc.pickupPrefabs = new List<PickupPrefabData> { Pickup(PickupPrefab("Bottle", 200)), Pickup(food), Pickup(parts), Pickup(card), Pickup(grass) };
			gc.randomPaperRate = 0.2f;
			gc.randomCakeBookRate = 0.1f;

			RoadEvent("商人", () =>
			{
				GameObject trader = Person("商人", false, Choice("交易", "TradeNPC"), Choice("赌博", "GambleNPC"));
				trader.GetComponent<EventPointData>().baseDescribe = new[] { "一个背着大包的商人" };
				TradeRandom offers = trader.AddComponent<TradeRandom>();
				offers.isTraveller = true;
				offers.tradeRecipes = new List<TradeRecipe>();
				offers.leftGambleTime = 3;
				return trader;
			});
			gc.NPCPrefabData.Add(Placed("商人", -160));
			gc.eventPrefabData.Add(Placed("商人", -160));
		}
	}
}
