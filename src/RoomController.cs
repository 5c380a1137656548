/*
 * Builds a random indoor scene of rooms, furniture, pickups and NPCs each time this object is
 * enabled, and removes it all when disabled. OnEnable picks a room count and lays rooms out left
 * to right, choosing first, middle and last room IDs from the scene data. For each room it creates
 * furniture through CreateNewFurniture, spreads it out by depth through SortFurniture and
 * SortFurnitureOneDepth, and then places stacked furniture, items, paper and other pickups on top.
 * Enemies and NPCs come from the two CreateRoomNPC overloads, which share GameController's
 * NPCZorder counter. depthFurnitureNum is scratch state that is reset for every room, and
 * OnDisable destroys every generated child so the next enable starts from nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class RoomController : MonoBehaviour{
    public GameController gameController;
    /// <summary>
    /// Parent for the leave markers and the dark backdrops. It is itself a child of this object,
    /// and OnDisable empties it instead of destroying it.
    /// </summary>
    public GameObject abovePanel;

    /// <summary>
    /// Indexed by indoorSceneID. Each entry supplies the room count range, the first, middle and
    /// last room ID pools, and the background sprite names.
    /// </summary>
    public IndoorSceneData[] indoorSceneData;
    /// <summary>
    /// Indexed by the room IDs drawn from the indoorSceneData pools.
    /// </summary>
    public RoomData[] roomData;
    /// <summary>
    /// Indexed by furniture ID. A depth of 666 or more has 666 subtracted to give the depth value,
    /// so 668 gives 2; that value indexes depthLevel, depthFurnitureNum and maxDepthFurnitureNum.
    /// </summary>
    public FurnitureData[] furnitureData;//所有的可能家具
    public int[] aboveItemID;
    /// <summary>
    /// Pool of furniture IDs that can be stacked on top of other furniture.
    /// </summary>
    public int[] aboveFurnitureID;

    /// <summary>
    /// Sprite depth for each depth value. SortFurniture groups pieces by exact match with the first
    /// four entries and puts any other depth in a fifth group.
    /// </summary>
    public int[] depthLevel;

    /// <summary>
    /// Chooses the indoorSceneData entry; it must be set before the object is enabled.
    /// </summary>
    public int indoorSceneID;
    //房间ID列表
    public int[] roomIDList;
    //房间
    public GameObject[] rooms;
    public GameObject roomPrefab;
    public GameObject furniturePrefab;
    public GameObject leavePrefab;
    public GameObject blackPrefab;

    public GameObject roomItemPrefab;
    /// <summary>
    /// Holds the exit marker of the last room built; each build overwrites it.
    /// </summary>
    public GameObject exit;
    /// <summary>
    /// Left ([0]) and right ([1]) x bounds, relative to the room position, inside which
    /// SortFurnitureOneDepth keeps whole furniture widths.
    /// </summary>
    public float[] furnitureRandomXPos;
    /// <summary>
    /// Soft cap per depth value on random furniture. Must-have pieces count toward it but are never
    /// limited by it.
    /// </summary>
    public int[] maxDepthFurnitureNum;
    /// <summary>
    /// Per-room tally of furniture per depth value. It is zeroed for each room, and its length
    /// decides how many entries are zeroed.
    /// </summary>
    public int[] depthFurnitureNum;
    /// <summary>
    /// Scales the chance of extra NPC copies, both the starting chance and each later one.
    /// </summary>
    public float anotherNPCRate;

    /// <summary>
    /// Fallback atlas for item sprites missing from the room item prefab's own atlas.
    /// </summary>
    public UIAtlas itemIcon;

	void OnEnable () {
        // Integer Random.Range excludes the upper bound, so a range of 2 and 5 gives 2, 3 or 4
        // rooms. The backdrops at the end read rooms[0], so the range has to give at least one
        // room.
        int roomNum = Random.Range(indoorSceneData[indoorSceneID].roomNumRange[0], indoorSceneData[indoorSceneID].roomNumRange[1]);
        roomIDList = new int[roomNum];
        rooms = new GameObject[roomNum];

       for (int i = 0; i < roomNum; i++ ){
           //创建房间
           rooms[i] = NGUITools.AddChild(this.gameObject, roomPrefab);
            
           // A lone room is both entrance and exit: it gets the entrance's left marker and open
           // flags plus a right exit marker, and it draws its ID from the last-room pool.
           if (roomNum == 1){
               //房间摆放
               rooms[i].transform.localPosition =  new Vector3(100f, 0f, 0f);//补给站出口开始的位置
               // Only the entrance room starts seen through and with its door open.
               rooms[i].GetComponent<OneRoomController>().seenThroughed = true;
               rooms[i].GetComponent<OneRoomController>().doorOpened = true;
               //添加离开事件
               GameObject go = NGUITools.AddChild(abovePanel, leavePrefab);
               // The left marker reuses the leave prefab with its collider disabled and Sign
               // hidden, so it cannot be clicked. It sits half a room width left of the room and
               // 163 units below.
               go.GetComponent<Collider>().enabled = false;
               go.transform.localPosition = rooms[i].transform.localPosition - new Vector3(0.5f * rooms[i].GetComponent<UISprite>().width, 163f, 0f);
               go.transform.FindChild("Sign").gameObject.SetActive(false);
               
               
               //添加前往下个房间（其实啥都没有）的事件
               exit = NGUITools.AddChild(abovePanel, leavePrefab);
               // The usable exit sits at the room's right edge, 163 units below.
               exit.transform.localPosition = rooms[i].transform.localPosition + new Vector3(0.5f*rooms[i].GetComponent<UISprite>().width, -163f, 0f);
               roomIDList[i] = indoorSceneData[indoorSceneID].lastRandomRoomID[Random.Range(0, indoorSceneData[indoorSceneID].lastRandomRoomID.Count)];
               
           }
           else if (i == 0){
               rooms[i].transform.localPosition = new Vector3(100f, 0f, 0f);//补给站开始的位置
               rooms[i].GetComponent<OneRoomController>().seenThroughed = true;
               rooms[i].GetComponent<OneRoomController>().doorOpened = true;
               //添加离开事件
               GameObject go = NGUITools.AddChild(abovePanel, leavePrefab);
               go.GetComponent<Collider>().enabled = false;
               go.transform.localPosition = rooms[i].transform.localPosition - new Vector3(0.5f * rooms[i].GetComponent<UISprite>().width, 163f, 0f);
               go.transform.FindChild("Sign").gameObject.SetActive(false);
               // The first of several rooms draws from the first-room pool.
               roomIDList[i] = indoorSceneData[indoorSceneID].firstRandomRoomID[Random.Range(0, indoorSceneData[indoorSceneID].firstRandomRoomID.Count)];
           }
           else{
               // Each later room is placed its own sprite width minus one to the right of the
               // previous one, so neighbours overlap by one unit. With width 800 and room 0 at x
               // 100, room 1 lands at 899.
               rooms[i].transform.localPosition = rooms[i-1].transform.localPosition + new Vector3(rooms[i].GetComponent<UISprite>().width-1, 0f, 0f);

               if (i == roomNum - 1){
                   exit = NGUITools.AddChild(abovePanel, leavePrefab);
                   // Only the last room gets the usable exit, and its ID comes from the last-room
                   // pool.
                   exit.transform.localPosition = rooms[i].transform.localPosition + new Vector3(0.5f * rooms[i].GetComponent<UISprite>().width, -163f, 0f);
                   roomIDList[i] = indoorSceneData[indoorSceneID].lastRandomRoomID[Random.Range(0, indoorSceneData[indoorSceneID].lastRandomRoomID.Count)];
               }
               else{
                   roomIDList[i] = indoorSceneData[indoorSceneID].middleRandomRoomID[Random.Range(0, indoorSceneData[indoorSceneID].middleRandomRoomID.Count)];
                   // A middle room that repeats its predecessor's ID is redrawn once; the second
                   // draw may still match.
                   if (roomIDList[i] == roomIDList[i - 1]){
                       roomIDList[i] = indoorSceneData[indoorSceneID].middleRandomRoomID[Random.Range(0, indoorSceneData[indoorSceneID].middleRandomRoomID.Count)];
                   }
               }
           }
           //房间背景
           rooms[i].GetComponent<UISprite>().spriteName = indoorSceneData[indoorSceneID].roomRandomBackName[Random.Range(0, indoorSceneData[indoorSceneID].roomRandomBackName.Length)];
           // The room data alone decides the door type, whatever the background is.
           rooms[i].GetComponent<OneRoomController>().doorType = roomData[roomIDList[i]].speDoorID;
           //创建家具
           
           //生成家具列表
           rooms[i].GetComponent<OneRoomController>().furnitureInside
               = new GameObject[roomData[roomIDList[i]].furnitureMustHave.Length + Random.Range(roomData[roomIDList[i]].randomFurnitureNum[0], roomData[roomIDList[i]].randomFurnitureNum[1])];
           // Zero the shared per-depth tally before this room's furniture is counted.
           for (int depth = 0; depth < depthFurnitureNum.Length; depth++){
               depthFurnitureNum[depth] = 0;
           }
           for (int j = 0; j < roomData[roomIDList[i]].furnitureMustHave.Length; j++){
               int furnitureID = roomData[roomIDList[i]].furnitureMustHave[j];
               // Must-have pieces are always placed but still add to the tally, which leaves less
               // room for random pieces at that depth.
               int depthValue = (furnitureData[furnitureID].depth >= 666 ? furnitureData[furnitureID].depth - 666 : furnitureData[furnitureID].depth);
               depthFurnitureNum[depthValue]++;
               // Must-have pieces fill the array from the end, and random pieces fill it from
               // index 0, so the two never overlap. With 2 must-have and 3 random pieces in a
               // length-5 array, the must-haves go to 4 and 3 and the random ones to 0, 1 and 2.
               rooms[i].GetComponent<OneRoomController>().furnitureInside[rooms[i].GetComponent<OneRoomController>().furnitureInside.Length - j - 1]
                   = CreateNewFurniture(furnitureID, rooms[i]);
           }
           // Runs once per random slot, which is the array length minus the must-have count.
           for (int j = 0; j < rooms[i].GetComponent<OneRoomController>().furnitureInside.Length - roomData[roomIDList[i]].furnitureMustHave.Length; j++){
               int furnitureID = roomData[roomIDList[i]].randomFurnitureID[Random.Range(0, roomData[roomIDList[i]].randomFurnitureID.Count)];
               int depthValue = (furnitureData[furnitureID].depth >= 666 ? furnitureData[furnitureID].depth - 666 : furnitureData[furnitureID].depth);
               int rerollCount = 0;
               // Redraws while the drawn depth is at its cap, at most 99 times. After that the
               // last draw is kept even if it goes over the cap.
               while (depthFurnitureNum[depthValue] >= maxDepthFurnitureNum[depthValue] && rerollCount < 99){
                   furnitureID = roomData[roomIDList[i]].randomFurnitureID[Random.Range(0, roomData[roomIDList[i]].randomFurnitureID.Count)];
                   depthValue = (furnitureData[furnitureID].depth >= 666 ? furnitureData[furnitureID].depth - 666 : furnitureData[furnitureID].depth);
                   rerollCount++;
               }
               depthFurnitureNum[depthValue]++;
               rooms[i].GetComponent<OneRoomController>().furnitureInside[j] = CreateNewFurniture(furnitureID, rooms[i]);
           }

           //家具摆放以及顺序调整
           SortFurniture(rooms[i].GetComponent<OneRoomController>().furnitureInside, rooms[i].transform.localPosition);
           //家具上列表项
           for (int z = 0; z < rooms[i].GetComponent<OneRoomController>().furnitureInside.Length; z++){
               // SortFurniture has shuffled furnitureInside in place, so z follows the shuffled
               // order.
               int furID = rooms[i].GetComponent<OneRoomController>().furnitureInside[z].GetComponent<Furniture>().furnitureID;
               float scaleValue = rooms[i].GetComponent<OneRoomController>().furnitureInside[z].transform.localScale.x;
               // With probability randomAboveFurnitureRate, a piece from aboveFurnitureID is
               // stacked on this one. The stacked piece is not added to furnitureInside, so it
               // gets no items and nothing stacked on it.
               if (furnitureData[furID].randomAboveFurnitureRate > 0 && Random.Range(0f, 1f) < furnitureData[furID].randomAboveFurnitureRate){
                   List<int> furnitureIDList = new List<int>(aboveFurnitureID.ToArray());
                   int furnitureID = furnitureIDList[Random.Range(0, furnitureIDList.Count)];
                   GameObject tempFur = CreateNewFurniture(furnitureID, rooms[i]);
                   // Candidates wider than the host are destroyed and removed from the list until
                   // one fits or only one remains. The last remaining candidate is kept even if it
                   // is wider.
                   while (furnitureIDList.Count > 1 && tempFur.GetComponent<UISprite>().width > rooms[i].GetComponent<OneRoomController>().furnitureInside[z].GetComponent<UISprite>().width){
                       Destroy(tempFur);
                       furnitureIDList.Remove(furnitureID);
                       furnitureID = furnitureIDList[Random.Range(0, furnitureIDList.Count)];
                       tempFur = CreateNewFurniture(furnitureID, rooms[i]);
                   }
                   // x is drawn inside the host's randomPosBox, scaled by the host's scale and
                   // inset by half the stacked piece's width so the piece stays within the box. y
                   // is drawn across the box's full scaled height.
                   tempFur.transform.localPosition = rooms[i].GetComponent<OneRoomController>().furnitureInside[z].transform.localPosition
                       + new Vector3(Random.Range(furnitureData[furID].randomPosBox[0].x * scaleValue + 0.5f * tempFur.GetComponent<UISprite>().width, furnitureData[furID].randomPosBox[1].x * scaleValue - 0.5f * tempFur.GetComponent<UISprite>().width)
                           , Random.Range(furnitureData[furID].randomPosBox[0].y * scaleValue, furnitureData[furID].randomPosBox[1].y * scaleValue)
                           , 0f);
                   // One depth step above the host so it draws in front of it.
                   tempFur.GetComponent<UISprite>().depth = rooms[i].GetComponent<OneRoomController>().furnitureInside[z].GetComponent<UISprite>().depth + 1;
               }
           }
           //家具上物品摆放
           for (int z = 0; z < rooms[i].GetComponent<OneRoomController>().furnitureInside.Length; z++){
               int furID = rooms[i].GetComponent<OneRoomController>().furnitureInside[z].GetComponent<Furniture>().furnitureID;
               float scaleValue = rooms[i].GetComponent<OneRoomController>().furnitureInside[z].transform.localScale.x;

               if (furnitureData[furID].randomAboveItemRate > 0){
                   // Writes back into furnitureData, so any furniture that can hold items gets at
                   // least one roll in every later room and later build.
                   furnitureData[furID].randomAboveItemNum = Mathf.Max(1, furnitureData[furID].randomAboveItemNum);
               }
               // One independent chance per roll, so a piece with 3 rolls can hold up to 3 items.
               for (int roll = 0; roll < furnitureData[furID].randomAboveItemNum; roll++){
                   if (Random.Range(0f, 1f) < furnitureData[furID].randomAboveItemRate){
                       // Two separate draws: 1% gives a multiplier of 6, otherwise 5% of the rest
                       // gives 3 (about 4.95% overall), and everything else gives 1.
                       int randomRate = Random.value < 0.01f ? 6 : (Random.value < 0.05f) ? 3: 1 ;
                       // The third argument grows with distance. coveredDistance 600 gives 10 + 5
                       // = 15, and a multiplier of 3 makes that 45.
                       int randomItemId = gameController.GetRandomItemID(TypeLimit.weaponType | TypeLimit.foodType | TypeLimit.partType, 0, (10 + (int)(gameController.coveredDistance / 120f))*randomRate);
                       // One roll in five replaces the pick with a fixed ID, 218 or 263 at even
                       // odds, so each comes up about 10% of the time.
                       if (Random.Range(0, 5) == 0){
                           if (Random.Range(0, 2) == 0){
                               randomItemId = 218;
                           }
                           else{
                               randomItemId = 263;
                           }
                       }
                       // The item is parented to this object, not to the room. Its x range uses
                       // the prefab sprite's width before the sprite is swapped below.
                       GameObject tempItem = NGUITools.AddChild(this.gameObject, roomItemPrefab);
                       tempItem.transform.localPosition = rooms[i].GetComponent<OneRoomController>().furnitureInside[z].transform.localPosition
                           + new Vector3(Random.Range(furnitureData[furID].randomPosBox[0].x * scaleValue + 0.5f * tempItem.GetComponent<UISprite>().width, furnitureData[furID].randomPosBox[1].x * scaleValue - 0.5f * tempItem.GetComponent<UISprite>().width)
                               , Random.Range(furnitureData[furID].randomPosBox[0].y * scaleValue, furnitureData[furID].randomPosBox[1].y * scaleValue)
                               , 0f);
                       // If the prefab's atlas has no sprite named after the ID, the item switches
                       // to itemIcon.
                       if (tempItem.GetComponent<UISprite>().atlas.GetSprite(randomItemId.ToString()) == null){
                           tempItem.GetComponent<UISprite>().atlas = itemIcon;
                       }
                       tempItem.GetComponent<UISprite>().spriteName = randomItemId.ToString();
                       // The widget is sized to its sprite first. Items from itemIcon are then cut
                       // to 60%, so 50 by 40 becomes 30 by 24, with truncation.
                       tempItem.GetComponent<UISprite>().MakePixelPerfect();
                       if (tempItem.GetComponent<UISprite>().atlas == itemIcon){
                           tempItem.GetComponent<UISprite>().width = (int)(tempItem.GetComponent<UISprite>().width*0.6f);
                           tempItem.GetComponent<UISprite>().height = (int)(tempItem.GetComponent<UISprite>().height * 0.6f);
                       }
                       // Drawn above the host; paper and the mooncake prefab below use +2 so they
                       // draw above these items.
                       tempItem.GetComponent<UISprite>().depth = rooms[i].GetComponent<OneRoomController>().furnitureInside[z].GetComponent<UISprite>().depth + 1;
                       tempItem.GetComponent<PickUp>().itemID = randomItemId;
                       // Links the pickup to its room.
                       tempItem.GetComponent<PickUp>().room = rooms[i];
                       tempItem.GetComponent<UISprite>().flip = Random.Range(0, 2) == 1 ? UIBasicSprite.Flip.Horizontally : UIBasicSprite.Flip.Nothing;
                       // Scaled up by 1.2 to 1.4 after the 60% cut, so itemIcon items end at about
                       // 0.72 to 0.84 of pixel size.
                       tempItem.transform.localScale = Vector3.one * Random.Range(1.2f, 1.4f);
                   }
               }

               // A 1% chance of a paper on any piece that can hold items, but only when
               // randomPaperText has entries to index.
               if (furnitureData[furID].randomAboveItemRate > 0 && Random.value <= 0.01f && gameController.randomPaperText.Count > 0){
                   GameObject tempItem = NGUITools.AddChild(this.gameObject, gameController.paperPrefab);
                   tempItem.GetComponent<UISprite>().depth = rooms[i].GetComponent<OneRoomController>().furnitureInside[z].GetComponent<UISprite>().depth + 2;
                   tempItem.transform.localPosition = rooms[i].GetComponent<OneRoomController>().furnitureInside[z].transform.localPosition
                       + new Vector3(Random.Range(furnitureData[furID].randomPosBox[0].x * scaleValue, furnitureData[furID].randomPosBox[1].x * scaleValue)
                           , Random.Range(furnitureData[furID].randomPosBox[0].y * scaleValue, furnitureData[furID].randomPosBox[1].y * scaleValue)
                           , 0f);
                   // An index into gameController.randomPaperText.
                   tempItem.GetComponent<PickUp>().textInfoID = Random.Range(0, gameController.randomPaperText.Count);
               }//生成纸
               // A 0.6% chance of the mooncakePrefab pickup on any piece that can hold items.
               if (furnitureData[furID].randomAboveItemRate > 0 && Random.value <= 0.006f){
                   GameObject tempItem = NGUITools.AddChild(this.gameObject, gameController.mooncakePrefab);
                   tempItem.GetComponent<UISprite>().depth = rooms[i].GetComponent<OneRoomController>().furnitureInside[z].GetComponent<UISprite>().depth + 2;
                   tempItem.transform.localPosition = rooms[i].GetComponent<OneRoomController>().furnitureInside[z].transform.localPosition
                       + new Vector3(Random.Range(furnitureData[furID].randomPosBox[0].x * scaleValue, furnitureData[furID].randomPosBox[1].x * scaleValue)
                           , Random.Range(furnitureData[furID].randomPosBox[0].y * scaleValue, furnitureData[furID].randomPosBox[1].y * scaleValue)
                           , 0f);
                   // Integer Random.Range(1, 7) gives 1 to 6, so itemID runs from -41 to -46.
                   tempItem.GetComponent<PickUp>().itemID = -40-Random.Range(1,7);

               }//生成月饼
           }//生成家具


            //敌对NPC
           if (roomData[roomIDList[i]].SpeEnemy|| roomData[roomIDList[i]].SpeNPC){
               if (roomData[roomIDList[i]].SpeEnemy){
                   // Special rooms always spawn their fixed enemy and/or NPC once, without rolling
                   // EnemyRate or NPCRate. Those rates, scaled by anotherNPCRate, only decide
                   // extra copies.
                   CreateRoomNPC(true, rooms[i], roomData[roomIDList[i]].EnemyRate * anotherNPCRate, roomData[roomIDList[i]].SpeEnemyID);
               }
               if (roomData[roomIDList[i]].SpeNPC){
                   CreateRoomNPC(false, rooms[i], roomData[roomIDList[i]].NPCRate * anotherNPCRate ,roomData[roomIDList[i]].SpeNPCID);
               }
           }
           else{
               // Ordinary rooms roll for an enemy first and roll for an NPC only when no enemy
               // spawned, so each gets at most one kind.
               if (Random.Range(0f, 1f) < roomData[roomIDList[i]].EnemyRate){
                   CreateRoomNPC(true, rooms[i], roomData[roomIDList[i]].EnemyRate * anotherNPCRate);
               }
               else if (Random.Range(0f, 1f) < roomData[roomIDList[i]].NPCRate){
                   CreateRoomNPC(false, rooms[i], roomData[roomIDList[i]].NPCRate * anotherNPCRate);
               }
           }
           

           //其他事件堆砌
           //先判断是否有特别的事件物
           if (roomData[roomIDList[i]].speEventPrefab != null){
               // The room's special event prefab is placed at the room's own position.
               GameObject tempRoomEvent = NGUITools.AddChild(this.gameObject, roomData[roomIDList[i]].speEventPrefab);
               tempRoomEvent.transform.localPosition = rooms[i].transform.localPosition;
           }
      }
       //创建左右出口的黑暗背景
       GameObject tempBlack = NGUITools.AddChild(abovePanel, blackPrefab);
       // The dark backdrops sit one backdrop width minus one unit beyond the first and last rooms,
       // one at each end of the row.
       tempBlack.transform.localPosition = rooms[0].transform.localPosition - new Vector3(tempBlack.GetComponent<UISprite>().width-1, 0f, 0f);
       tempBlack = NGUITools.AddChild(abovePanel, blackPrefab);
       tempBlack.transform.localPosition = rooms[rooms.Length - 1].transform.localPosition + new Vector3(tempBlack.GetComponent<UISprite>().width - 1, 0f, 0f);
        
    }//补给站创建

    /// <summary>
    /// Creates one furniture object from furnitureData: sprite, size, depth, scale and flip, its
    /// click and event data, and its room. OnEnable uses it for both random and stacked pieces.
    /// </summary>
    GameObject CreateNewFurniture(int furnitureID , GameObject room){
        GameObject tempFur = NGUITools.AddChild(this.gameObject, furniturePrefab);
        // Picks a random variant when randomSpriteNum is above 0: with 3, the name gets 0, 1 or 2
        // appended.
        tempFur.GetComponent<UISprite>().spriteName = furnitureData[furnitureID].furnitureName + (furnitureData[furnitureID].randomSpriteNum > 0 ? Random.Range(0, furnitureData[furnitureID].randomSpriteNum).ToString() : string.Empty);
        // Sizes the widget to its sprite; the stacking width checks and SortFurnitureOneDepth read
        // this width.
        tempFur.GetComponent<UISprite>().MakePixelPerfect();
        int tempFurDepth = furnitureData[furnitureID].depth >= 666 ? furnitureData[furnitureID].depth - 666 : furnitureData[furnitureID].depth;
        // Stores the depthLevel value, not the raw depth, because SortFurniture groups pieces by
        // comparing against depthLevel.
        tempFur.GetComponent<UISprite>().depth = depthLevel[tempFurDepth];
        if (!furnitureData[furnitureID].noScale){
            // Scaling is off only when noScale is set.
            tempFur.transform.localScale = Vector3.one * Random.Range(0.85f, 1.05f);
        }
        if (!furnitureData[furnitureID].noFlip){
            tempFur.GetComponent<UISprite>().flip = Random.Range(0, 2) == 1 ? UIBasicSprite.Flip.Horizontally : UIBasicSprite.Flip.Nothing;
        }
        if (furnitureData[furnitureID].upPivot){
            tempFur.GetComponent<UISprite>().pivot = UIWidget.Pivot.Top;
        }
        //赋予属性
        tempFur.GetComponent<Furniture>().furnitureID = furnitureID;
        // Clone makes a new array per piece, so changes to one piece's array leave furnitureData
        // untouched. Elements of reference types are still shared.
        tempFur.GetComponent<Furniture>().clickGetItem = (int[])furnitureData[furnitureID].clickGetItem.Clone();
        tempFur.GetComponent<Furniture>().clickSound = furnitureData[furnitureID].clickSound;
        tempFur.GetComponent<Furniture>().roomBelong = room;
        if (furnitureData[furnitureID].clickEnd){
            tempFur.GetComponent<Furniture>().endSpriteName = furnitureData[furnitureID].furnitureName + "End";
        }
        tempFur.GetComponent<EventPointData>().eventName = furnitureData[furnitureID].furnitureName;
        // baseDescribe must already have an element 0; one description is drawn at random.
        tempFur.GetComponent<EventPointData>().baseDescribe[0] = furnitureData[furnitureID].furnitureDescribe[Random.Range(0, furnitureData[furnitureID].furnitureDescribe.Length)];
        tempFur.GetComponent<EventPointData>().eventChoices = (EventChoice[])furnitureData[furnitureID].eventChoices.Clone();
        //没有选项就没有交互，是装饰品，去掉交互碰撞器
        if ((furnitureData[furnitureID].eventChoices.Length) == 0){
            if ((furnitureData[furnitureID].clickGetItem.Length) == 0){
                tempFur.tag = "Decoration";
                Destroy(tempFur.GetComponent<Collider>());
            }
            else{
                tempFur.tag = "PickUp";
            }
        }
        tempFur.GetComponent<EventPointData>().meetAddBuff = furnitureData[furnitureID].meetAddBuff;
        tempFur.GetComponent<EventPointData>().meetBuffTime = furnitureData[furnitureID].meetBuffTime;
        tempFur.GetComponent<EventPointData>().forceStop = furnitureData[furnitureID].forceStop;
        return tempFur;
    }

    void CreateDeadRefugee(GameObject room) {
        
        // Spawns the event prefab from entry 6 of eventPrefabData, up to 250 units either side of
        // the room (integer range, so -250 to 249), at that entry's yPos and z of 1.
        GameObject deadRefugee = NGUITools.AddChild(this.gameObject, gameController.GetEventPrefab(gameController.eventPrefabData[6].eventName, false));
        deadRefugee.transform.localPosition = new Vector3(room.transform.localPosition.x + Random.Range(-250, 250), gameController.eventPrefabData[6].yPos, 1f);
    }

    /// <summary>
    /// Spawns a given enemy or NPC ID, then extra copies while random draws stay under
    /// anotherChance.
    /// </summary>
    void CreateRoomNPC(bool isEnemy, GameObject room , float anotherChance, int NPCID)
    {
        GameObject tempEvent = null;
        int yPos = 0;

        if (isEnemy)
        {
            // NPCID indexes enemyPrefabData here and NPCPrefabData in the other branch.
            tempEvent = gameController.GetEventPrefab(gameController.enemyPrefabData[NPCID].eventName, false);
            yPos = gameController.enemyPrefabData[NPCID].yPos;
            // Enemy spawns also bring a 1 in 9 chance of a dead refugee.
            if (Random.Range(0, 9) == 0){
                CreateDeadRefugee(room);
            }
        }
        else
        {
            tempEvent = gameController.GetEventPrefab(gameController.NPCPrefabData[NPCID].eventName, false);
            yPos = gameController.NPCPrefabData[NPCID].yPos;
        }

        // When no prefab is returned, nothing spawns and the extra-copy loop is skipped.
        if (tempEvent != null){
            GameObject go = NGUITools.AddChild(this.gameObject, tempEvent);
            // Integer range, so the x offset runs from -150 to 149 around the room.
            go.transform.localPosition = new Vector3(room.transform.localPosition.x + Random.Range(-150, 150), yPos, 0f);
            if (go.GetComponent<NPC>() != null){
                go.GetComponent<NPC>().moveRange = 150;
            }
            if (!go.CompareTag("Decoration")){
                // Each non-decoration spawn takes the shared NPCZorder as its z, and the counter
                // then steps down by 0.01 so later spawns get a different z.
                go.transform.localPosition += new Vector3(0, 0, gameController.NPCZorder);
                gameController.NPCZorder -= 0.01f;
                // Wraps the counter: -0.99 steps to -1.00, which resets it to -0.01.
                if (gameController.NPCZorder <= -1f){
                    gameController.NPCZorder = -0.01f;
                }
            }

            float rand = Random.Range(0f, 1f);
            // Each extra copy needs a fresh draw under anotherChance. The chance shrinks only
            // while anotherNPCRate is below 1: with 0.5 for both, the first extra copy has 50%
            // odds and the next 25%.
            while (rand < anotherChance){

                go = NGUITools.AddChild(this.gameObject, tempEvent);
                go.transform.localPosition = new Vector3(room.transform.localPosition.x + Random.Range(-150, 150), yPos, 0f);
                if (go.GetComponent<NPC>() != null){
                    go.GetComponent<NPC>().moveRange = 150;
                }
                anotherChance *= anotherNPCRate;
                rand = Random.Range(0f, 1f);
                if (!go.CompareTag("Decoration")){
                    go.transform.localPosition += new Vector3(0, 0, gameController.NPCZorder);
                    gameController.NPCZorder -= 0.01f;
                    if (gameController.NPCZorder <= -1f){
                        gameController.NPCZorder = -0.01f;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same as the overload above, but the enemy or NPC is drawn at random from those allowed in
    /// the current world and distance.
    /// </summary>
    void CreateRoomNPC(bool isEnemy, GameObject room, float anotherChance)
    {
        GameObject tempEvent = null;
        int yPos = 0;
        List<int> IDGrp = new List<int>();

        if (isEnemy){
            for (var index = 0; index < gameController.enemyPrefabData.Count; index++){ 
                // Candidates must be allowed in nowWorld and have a startDistance already covered.
                if (gameController.enemyPrefabData[index].worldLimit[gameController.nowWorld] && gameController.enemyPrefabData[index].startDistance <= gameController.coveredDistance){
                     // An endDistance of 0 means no upper distance limit.
                     if (gameController.enemyPrefabData[index].endDistance == 0 || gameController.coveredDistance <= gameController.enemyPrefabData[index].endDistance){
                        // Enemies flagged notIndoor are left out; NPCs have no such filter.
                        if (gameController.enemyPrefabData[index].notIndoor == false){
                            IDGrp.Add(index);
                        }
                     }
                }
            }
            // With no candidates, tempEvent stays null and nothing spawns.
            if (IDGrp.Count > 0){
                int enemyID = IDGrp[Random.Range(0, IDGrp.Count)];
                tempEvent = gameController.GetEventPrefab(gameController.enemyPrefabData[enemyID].eventName, false);
                yPos = gameController.enemyPrefabData[enemyID].yPos;
            }
            
            // The dead refugee roll happens even when no enemy could be chosen.
            if (Random.Range(0, 9) == 0){
                CreateDeadRefugee(room);
            }
        }
        else
        {
            for (var index = 0; index < gameController.NPCPrefabData.Count; index++){
                if (gameController.NPCPrefabData[index].worldLimit[gameController.nowWorld] && gameController.NPCPrefabData[index].startDistance <= gameController.coveredDistance){
                    if (gameController.NPCPrefabData[index].endDistance == 0 || gameController.coveredDistance <= gameController.NPCPrefabData[index].endDistance){
                        IDGrp.Add(index);
                    }
                }
            }
            // Indexes NPCPrefabData, picked from the filtered list.
            if (IDGrp.Count > 0){
                int NPCID = IDGrp[Random.Range(0, IDGrp.Count)];
                tempEvent = gameController.GetEventPrefab(gameController.NPCPrefabData[NPCID].eventName, false);
                yPos = gameController.NPCPrefabData[NPCID].yPos;
            }
        }

        if (tempEvent != null)
        {
            GameObject go = NGUITools.AddChild(this.gameObject, tempEvent);
            go.transform.localPosition = new Vector3(room.transform.localPosition.x + Random.Range(-150, 150), yPos, 0f);
            if (go.GetComponent<NPC>() != null){
                go.GetComponent<NPC>().moveRange = 150;
            }
            if (!go.CompareTag("Decoration")){
                go.transform.localPosition += new Vector3(0, 0, gameController.NPCZorder);
                gameController.NPCZorder -= 0.01f;
                if (gameController.NPCZorder <= -1f){
                    gameController.NPCZorder = -0.01f;
                }
            }

            // Extra copies follow the same shrinking-chance loop as the other overload.
            float rand = Random.Range(0f, 1f);
            while (rand < anotherChance)
            {
                go = NGUITools.AddChild(this.gameObject, tempEvent);
                go.transform.localPosition = new Vector3(room.transform.localPosition.x + Random.Range(-150, 150), yPos, 0f);
                if (go.GetComponent<NPC>() != null)
                {
                    go.GetComponent<NPC>().moveRange = 150;
                }
                anotherChance *= anotherNPCRate;
                rand = Random.Range(0f, 1f);

                if (!go.CompareTag("Decoration")){
                    go.transform.localPosition += new Vector3(0, 0, gameController.NPCZorder);
                    gameController.NPCZorder -= 0.01f;
                    if (gameController.NPCZorder <= -1f){
                        gameController.NPCZorder = -0.01f;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shuffles the room's furniture array in place, groups it by sprite depth, and lays out each
    /// group separately, so pieces are spread only against others at the same depth.
    /// </summary>
    void SortFurniture(GameObject[] furnitureInside , Vector3 roomPos){//排序
        List<GameObject> depthOne = new List<GameObject>();
        List<GameObject> depthTwo = new List<GameObject>();
        List<GameObject> depthThree = new List<GameObject>();
        List<GameObject> depthFour = new List<GameObject>();
        List<GameObject> depthFive = new List<GameObject>();
        for (int i = 0; i < furnitureInside.Length; i++){// 打乱
            // Swaps each slot with a random one, which randomizes the left-to-right order inside
            // each depth group.
            int j = Random.Range(0, furnitureInside.Length);
            GameObject temp = furnitureInside[j];
            furnitureInside[j] = furnitureInside[i];
            furnitureInside[i] = temp;
        }
        for (int i = 0; i < furnitureInside.Length; i++ ){
            // Anything matching none of the first four depthLevel values goes to the fifth group.
            if (furnitureInside[i].GetComponent<UISprite>().depth == depthLevel[0]){
                depthOne.Add(furnitureInside[i]);
            }
            else if (furnitureInside[i].GetComponent<UISprite>().depth == depthLevel[1])
            {
                depthTwo.Add(furnitureInside[i]);
            }
            else if (furnitureInside[i].GetComponent<UISprite>().depth == depthLevel[2])
            {
                depthThree.Add(furnitureInside[i]);
            }
            else if (furnitureInside[i].GetComponent<UISprite>().depth == depthLevel[3])
            {
                depthFour.Add(furnitureInside[i]);
            }
            else
            {
                depthFive.Add(furnitureInside[i]);
            }//按深度分类
        }
        SortFurnitureOneDepth(depthOne, roomPos);
        SortFurnitureOneDepth(depthTwo, roomPos);
        SortFurnitureOneDepth(depthThree, roomPos);
        SortFurnitureOneDepth(depthFour, roomPos);
        SortFurnitureOneDepth(depthFive, roomPos);
    }

    /// <summary>
    /// Splits the x span among pieces in proportion to their widths and places each one within its
    /// share, relative to roomPos.
    /// </summary>
    void SortFurnitureOneDepth(List<GameObject> furnitureOneDepth, Vector3 roomPos){
        if (furnitureOneDepth.Count == 0){
            return;
        }
        // The span from left to right bound, for example 1000.
        float sumLengthPossibility = furnitureRandomXPos[1] - furnitureRandomXPos[0];
        float sumLength = 0;
        for (int i = 0; i < furnitureOneDepth.Count; i++){
            sumLength += furnitureOneDepth[i].GetComponent<UISprite>().width;
        }
        float[] xPos = new float[furnitureOneDepth.Count];
        for (int i = 0; i < furnitureOneDepth.Count; i++){
            if (i == 0){
                xPos[0] = furnitureRandomXPos[0];
            }else{
                // Each share is span times width over total width. With widths 200 and 300 over a
                // span of 1000, the shares are 400 and 600, so piece 1 starts 400 to the right.
                xPos[i] = xPos[i - 1] 
                    + (sumLengthPossibility * furnitureOneDepth[i-1].GetComponent<UISprite>().width) / sumLength;
            }
            int furID = furnitureOneDepth[i].GetComponent<Furniture>().furnitureID;
            // When the widths fill the span, each piece is centred in its share and clamped so it
            // stays within the bounds.
            if (sumLength >= sumLengthPossibility){
                furnitureOneDepth[i].transform.localPosition = roomPos
                    + new Vector3(Mathf.Clamp(xPos[i] + (0.5f * sumLengthPossibility * furnitureOneDepth[i].GetComponent<UISprite>().width) / sumLength
                        , furnitureRandomXPos[0] + 0.5f * furnitureOneDepth[i].GetComponent<UISprite>().width
                        , furnitureRandomXPos[1] - 0.5f * furnitureOneDepth[i].GetComponent<UISprite>().width)
                        , Random.Range(furnitureData[furID].randomYPos[0], furnitureData[furID].randomYPos[1])
                        , 0f);
            }else{
                // Otherwise the centre is drawn anywhere that keeps the whole piece in its share.
                // For the 200-wide piece with a 400 share, that is 100 to 300 past the share's
                // start.
                float maxPos = xPos[i] + 0.5f * furnitureOneDepth[i].GetComponent<UISprite>().width;
                float minPos = xPos[i] + (sumLengthPossibility * furnitureOneDepth[i].GetComponent<UISprite>().width) / sumLength
                        - 0.5f * furnitureOneDepth[i].GetComponent<UISprite>().width;
                furnitureOneDepth[i].transform.localPosition = roomPos
                    + new Vector3(Mathf.Clamp(Random.Range(maxPos,minPos)
                        , furnitureRandomXPos[0] + 0.5f * furnitureOneDepth[i].GetComponent<UISprite>().width
                        , furnitureRandomXPos[1] - 0.5f * furnitureOneDepth[i].GetComponent<UISprite>().width)
                        , Random.Range(furnitureData[furID].randomYPos[0], furnitureData[furID].randomYPos[1])
                        , 0f);
            }
            
        }
        
    }//深度相同的家具摆放

    /// <summary>
    /// Resets position and destroys every generated child. abovePanel survives but loses its
    /// children, so the next OnEnable builds a fresh scene.
    /// </summary>
    void OnDisable(){//为了可以重复使用补给站场景
        this.transform.localPosition = Vector3.zero;
        foreach (Transform child in this.transform){
            if (child != abovePanel.transform){
                Destroy(child.gameObject);
            }else{  
                foreach (Transform child2 in child.transform){
                    Destroy(child2.gameObject);
                }
            }
        }
    }
}
