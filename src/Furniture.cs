/*
 * Lets an indoor object be searched for items. Start may mark it already searched, one time in
 * four. A press within reach while its room's door is open gives one item from clickGetItem, or
 * two to four random items when the first entry is -999, then usually marks it searched. A
 * searched object dims to 60% alpha, may swap to endSpriteName and loses its collider if its
 * EventPointData has no choices. Pressing it after that, or when it has no items, only speaks its
 * first description.
 */
using UnityEngine;

public class Furniture : MonoBehaviour {

	public GameObject player;
	public GameController gameController;
	
	public int furnitureID;//家具的ID，用以存储和读取。
	public int[] randomInsideItemID;//存储随机生成的道具ID
	public bool clickItemGet;
	public string endSpriteName;
	
	public int[] clickGetItem;
	public AudioClip clickSound;

	public GameObject roomBelong;

	void Start () {
		player = GameObject.FindGameObjectWithTag("Player");
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();

		// Random.Range(0, 4) yields 0 to 3, so a quarter of such objects start emptied; a -999
		// list never does.
		if(!clickItemGet && clickGetItem.Length>0 && (clickGetItem[0]!=-999) && Random.Range(0,4)==0){
			clickItemGet = true;
			if(GetComponent<EventPointData>().eventChoices.Length==0){
				GetComponent<Collider>().enabled = false;
			}
			if(endSpriteName!=string.Empty){
				GetComponent<UISprite>().spriteName = endSpriteName;
				Vector3 localScale = transform.localScale;
				// Scale is saved and put back because MakePixelPerfect resizes the object to the
				// new sprite.
				GetComponent<UISprite>().MakePixelPerfect();
				transform.localScale = localScale;
			}
			GetComponent<UISprite>().color = new Color(GetComponent<UISprite>().color.r,GetComponent<UISprite>().color.g,GetComponent<UISprite>().color.b,0.6f);	
		}
	}

	void OnPress (bool bpress) {
		if(bpress && !gameController.fighting){
			if(!clickItemGet && clickGetItem.Length>0){
					if(roomBelong.GetComponent<OneRoomController>().doorOpened){
						if(Mathf.Abs(transform.position.x-player.transform.position.x)<1.30f){
							if(clickSound!=null){
								NGUITools.PlaySound(clickSound);
							}
							if(clickGetItem[0]!=-999){
								GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().GetItem(clickGetItem[Random.Range(0,clickGetItem.Length)],transform.position);
								//连续性抽取物品，数值越大代表此途径可获得一件物品后继续获取另一件物品的概率越小
								if(Random.Range(0f,1f)<=0.97f){
									// Reached in 97% of pulls; the other 3% leave the object open
									// for another press.
									clickItemGet = true;
									if(GetComponent<EventPointData>().eventChoices.Length==0){
										GetComponent<Collider>().enabled = false;
									}
									if(endSpriteName!=string.Empty){
										GetComponent<UISprite>().spriteName = endSpriteName;
										Vector3 localScale = transform.localScale;
										GetComponent<UISprite>().MakePixelPerfect();
										transform.localScale = localScale;
									}
									GetComponent<UISprite>().color = new Color(GetComponent<UISprite>().color.r,GetComponent<UISprite>().color.g,GetComponent<UISprite>().color.b,0.6f);	
								}
							}else{
									Player tempPlayer = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
									// Gives 2 to 4 items; the third argument grows with distance
									// and is doubled 5% of the time, e.g. coveredDistance 2350
									// gives 15+23=38, or 76.
									int randomNum = Random.Range(2,5);
									for(int i=0;i<randomNum;i++){
										tempPlayer.GetItem(tempPlayer.gameController.GetRandomItemID(TypeLimit.weaponType|TypeLimit.foodType|TypeLimit.partType,0,(Random.value<0.05f?2:1)*(15+(int)(tempPlayer.gameController.coveredDistance/100f))),transform.position);
									}
									clickItemGet = true;
									if(GetComponent<EventPointData>().eventChoices.Length==0){
										GetComponent<Collider>().enabled = false;
									}
									if(endSpriteName!=string.Empty){
										GetComponent<UISprite>().spriteName = endSpriteName;
										Vector3 localScale = transform.localScale;
										GetComponent<UISprite>().MakePixelPerfect();
										transform.localScale = localScale;
									}
									GetComponent<UISprite>().color = new Color(GetComponent<UISprite>().color.r,GetComponent<UISprite>().color.g,GetComponent<UISprite>().color.b,0.6f);
							}
						}else{
							player.GetComponent<Player>().PlayerTalk("太远了");
						}
					}else{
						GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().PlayerTalk("得先进入房间才行");
					}
			}else{
				GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().PlayerTalk(GetComponent<EventPointData>().baseDescribe[0],true);
			}

		}
	}
	
	void Update () {
		// Hover tints the sprite but keeps its alpha, so a searched object stays dimmed.
		if( UICamera.hoveredObject== gameObject){
			//转换颜色给与视觉反馈
			GetComponent<UISprite>().color = new Color(225f/255f,200f/255f,150f/255f,GetComponent<UISprite>().color.a);
		}
	}
}
