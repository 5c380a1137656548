// Houses in the "Game" scene: the locked house on the road, the RoomController that builds its rooms (room, furniture,
// door, leave and black prefabs and their data), and the mini-game panels a house or the road opens: the crate
// (OpenBigBoxUI), the safe (MathGameUI) and arm-wrestling (WrestUI).
using System;
using System.Collections.Generic;
using UnityEngine;
using static Host.Build;

namespace Host
{
	internal static partial class Scenes
	{
		// The house on the road: its door is locked (a little event that stops the player) until it is broken, climbed
		// through or picked; then the indoor button enters indoor scene 0. Crates stand on the road too.
		static void HouseEvents(GameController gc, GameObject world, EventData eventData)
		{
			HouseContent(gc, world);
			LittleEventData locked = eventData.littleEventData[3];
			locked.littleEventName = "大门紧锁";
			locked.baseDescribe = new[] { "门锁着，屋里似乎没人" };
			locked.forceStop = true;
			locked.eventChoices = new[]
			{
				Choice("破门", "BreakDoor", Attributes.str, 40, 1),
				Choice("翻窗", "GoThroughWindow", Attributes.agl, 40, 1),
				Choice("撬锁", "LockPickDoor", Attributes.inte, 40, 1)
			};
			RoadEvent("民房", () =>
			{
				GameObject house = EventPoint("民房", "一间锁着门的民房");
				EventPointData point = house.GetComponent<EventPointData>();
				point.haveIndoorScene = true;
				point.indoorSceneID = 0;
				point.minRandomLittleEventNum = point.maxRandomLittleEventNum = 1;
				point.firstRandomLittleEventID.Add(3);
				return house;
			});
			RoadEvent("木箱", () => EventPoint("木箱", "一个钉死的木箱", Choice("撬开", "OpenLargeBox", Attributes.None, 100, 1)));
			RoadEvent("大木箱", () => EventPoint("大木箱", "一个很大的木箱，上面贴着邮戳", Choice("撬开", "OpenBigBox", Attributes.None, 100, 1)));
		}

		// The indoor scene: RoomController (inactive until a house is entered) with its AbovePanel, one house of two or
		// three rooms: a hall with a cabinet, a bedroom with a safe, a bed and a wardrobe or a kitchen with a sink, a store
		// room with a table of items.
		static void HouseContent(GameController gc, GameObject world)
		{
			GameObject rooms = Obj("RoomController", world, false, "RoomController");
			RoomController rc = rooms.AddComponent<RoomController>();
			gc.roomController = rc;
			rc.gameController = gc;
			rc.abovePanel = Obj("AbovePanel", rooms);
			IndoorSceneData house = new IndoorSceneData();
			house.indoorSceneName = "民房";
			house.enterCallFuc = string.Empty;
			house.roomRandomBackName = new[] { "Room0", "Room1" };
			house.roomNumRange = new[] { 2, 4 };
			house.firstRandomRoomID = new List<int> { 0 };
			house.middleRandomRoomID = new List<int> { 3, 1 };
			house.lastRandomRoomID = new List<int> { 2 };
			rc.indoorSceneData = new[] { house };
			rc.roomData = new[]
			{
				Room("门厅", new[] { 0 }, new[] { 2 }, 0, 0f),
				Room("卧室", new[] { 1, 2, 5 }, new[] { 2 }, 1, 0f),
				Room("储藏室", new[] { 3 }, new[] { 0, 2 }, 2, 0.3f),
				Room("厨房", new[] { 4 }, new[] { 0 }, 1, 0f)
			};
			rc.roomData[0].speDoorID = -1;
			FurnitureData safe = Furniture("保险箱", "一个上了密码锁的保险箱", 2, Choice("开锁", "TryOpenSafe", Attributes.None, 100, 1));
			FurnitureData table = Furniture("桌子", "一张堆着杂物的桌子", 0);
			table.randomAboveItemRate = 1f;
			table.randomPosBox = new[] { new Vector3(-60f, 40f, 0f), new Vector3(60f, 50f, 0f) };
			FurnitureData bed = Furniture("床", "一张破旧的床", 3, Choice("休息", "RestBedroom", Attributes.None, 100, 1));
			FurnitureData sink = Furniture("水槽", "厨房的水槽，下面的橱柜关着", 1, Choice("搜索", "SearchSink", Attributes.inte, 50, 1));
			FurnitureData wardrobe = Furniture("衣柜", "一个关着的衣柜", 1, Choice("搜索", "SearchFurniture", Attributes.inte, 50, 1));
			rc.furnitureData = new[] { Furniture("柜子", "一个柜子", 1), safe, bed, table, sink, wardrobe };
			rc.furnitureData[0].clickGetItem = new[] { -999 };
			rc.furnitureData[0].clickEnd = true;
			rc.aboveItemID = new int[0];
			rc.aboveFurnitureID = new int[0];
			rc.depthLevel = new[] { 10, 20, 30, 40, 50 };
			rc.maxDepthFurnitureNum = new[] { 2, 2, 2, 2, 2 };
			rc.depthFurnitureNum = new int[5];
			rc.furnitureRandomXPos = new[] { -250f, 250f };
			rc.anotherNPCRate = 0.3f;
			rc.itemIcon = (UIAtlas)Resources.Load("ItemIcon", typeof(UIAtlas));
			rc.roomPrefab = Prefab(() =>
			{
				UISprite room = Sprite("Room", null, "Room0", true, 600, 500);
				OneRoomController one = room.gameObject.AddComponent<OneRoomController>();
				one.doorPrefab = DoorPrefab();
				one.roomAbovePrefab = Prefab(() =>
				{
					GameObject above = Obj("RoomAbove");
					Sprite("Cover", above, "Black", true, 600, 500);
					Sprite("UpNet", above, "Net0Up");
					Sprite("DownNet", above, "Net0Down");
					return above;
				});
				one.brokenDoorChoice = DoorChoices("翻窗", "GoThroughRoomWindow", Attributes.agl);
				one.brokenIronDoorChoice = DoorChoices();
				one.ironDoorChoice = DoorChoices("撬锁", "LockPickRoomDoor", Attributes.inte);
				return room.gameObject;
			});
			rc.furniturePrefab = Prefab(() =>
			{
				GameObject piece = EventPoint("Furniture", "家具");
				piece.GetComponent<UISprite>().width = 150;
				piece.GetComponent<BoxCollider>().size = new Vector3(150f, 200f, 1f);
				piece.AddComponent<Furniture>();
				return piece;
			});
			rc.leavePrefab = Prefab(() =>
			{
				GameObject leave = Sprite("Leave", null, "Exit", true, 60, 300).gameObject;
				leave.tag = "LeaveIndoor";
				leave.AddComponent<BoxCollider>().size = new Vector3(60f, 300f, 1f);
				Label("Sign", leave, "出口");
				return leave;
			});
			rc.blackPrefab = Prefab(() => Sprite("Black", null, "Black", true, 600, 500).gameObject);
			rc.roomItemPrefab = PickupPrefab("RoomItem", 0);
			rc.roomItemPrefab.GetComponent<UISprite>().atlas = rc.itemIcon;
		}

		static RoomData Room(string name, int[] mustHave, int[] random, int door, float enemyRate)
		{
			RoomData r = new RoomData();
			r.roomName = name;
			r.furnitureMustHave = mustHave;
			r.randomFurnitureID = new List<int>(random);
			r.randomFurnitureNum = new[] { 0, 2 };
			r.speDoorID = door;
			r.EnemyRate = enemyRate;
			r.NPCRate = enemyRate;
			return r;
		}

		static FurnitureData Furniture(string name, string describe, int depth, params EventChoice[] choices)
		{
			FurnitureData f = new FurnitureData();
			f.furnitureName = name;
			f.furnitureDescribe = new[] { describe };
			f.randomYPos = new[] { -120f, -100f };
			f.depth = depth;
			f.eventChoices = choices;
			f.clickGetItem = new int[0];
			f.randomPosBox = new[] { Vector3.zero, Vector3.zero };
			return f;
		}

		// A room's door: a wooden one unless the room makes it another kind; locked doors run these choices.
		static GameObject DoorPrefab()
		{
			return Prefab(() =>
			{
				GameObject door = EventPoint("木门", "一扇门");
				door.GetComponent<UISprite>().spriteName = "木门";
				door.GetComponent<UISprite>().width = 60;
				door.GetComponent<BoxCollider>().size = new Vector3(60f, 300f, 1f);
				door.GetComponent<EventPointData>().eventChoices = DoorChoices("撬锁", "LockPickRoomDoor", Attributes.inte);
				Door d = door.AddComponent<Door>();
				d.doorDestribe = new[] { "一扇锁着的木门", "一扇破木门", "一扇锁着的铁门", "一扇破铁门" };
				Tweens(door, typeof(TweenScale), typeof(TweenAlpha));
				return door;
			});
		}

		// A door's choices: peek and break it, then its own way through, if it has one.
		static EventChoice[] DoorChoices(string text = null, string call = null, Attributes attribute = Attributes.None)
		{
			List<EventChoice> choices = new List<EventChoice>
			{
				Choice("窥探", "LookRoomDoor", Attributes.inte, 50, 1),
				Choice("撞门", "BreakRoomDoor", Attributes.str, 40, 1)
			};
			if (text != null)
				choices.Add(Choice(text, call, attribute, 40, 1));
			return choices.ToArray();
		}

		// The mini-game panels under GameUI: the crate's three boards under a sweeping marker, the safe's sum, the
		// arm-wrestling bar.
		static void MiniGameUI(GameObject gameUI, GameController gc)
		{
			GameObject box = Panel("FindBoxUI", gameUI, false);
			Tweens(box, typeof(TweenScale));
			OpenBigBoxUI crate = box.AddComponent<OpenBigBoxUI>();
			crate.mainPoint = Sprite("MainPoint", box, "Point").gameObject;
			crate.mainPoint.transform.localPosition = new Vector3(-210f, 0f, 0f);
			crate.pos = new List<GameObject>();
			for (int i = 0; i < 3; i++)
			{
				GameObject board = Sprite("Pos" + i, box, "Board", true, 20, 40).gameObject;
				Fade(board, 1f, 0f, 0.3f);
				Tweens(board, typeof(TweenScale));
				crate.pos.Add(board);
			}
			crate.posUnlocked = new bool[3];
			crate.buttonText = Label("Label", box, "撬");
			UIButton pry = Button("PryButton", box);
			pry.gameObject.AddComponent<PryButton>().openBigBoxUI = crate;
			gc.findBoxUI = crate;

			GameObject math = Panel("MathGameUI", gameUI, false);
			Tweens(math, typeof(TweenPosition));
			MathGameUI safe = math.AddComponent<MathGameUI>();
			safe.nums = new int[3];
			safe.numText = new UILabel[3];
			for (int i = 0; i < 3; i++)
			{
				UIButton num = Button(i.ToString(), math);
				GameObject n = num.gameObject;
				num.onClick.Add(() => safe.NumButtonClicked(n));
				safe.numText[i] = Label("Num", n);
			}
			safe.mark1 = Label("Mark1", math);
			safe.mark2 = Label("Mark2", math);
			safe.finalNumText = Label("FinalNum", math);
			UIButton sure = Button("Sure", math);
			sure.onClick.Add(safe.SureButtonClicked);
			Tweens(sure.gameObject, typeof(TweenRotation));
			safe.sureButton = sure.gameObject;
			gc.findMathUI = safe;

			GameObject wrestUI = Panel("WrestUI", gameUI, false);
			WrestUI wrest = wrestUI.AddComponent<WrestUI>();
			wrest.strBar = Sprite("StrBar", wrestUI, "Bar", true, 400, 20);
			wrest.strDownSpeed = 12f;
			wrest.buttonText = Label("Label", wrestUI, "使劲");
			Button("WrestButton", wrestUI).onClick.Add(wrest.AddStrNum);
		}
	}
}
