/*
 * Keeps the Icon child's sprite matching this object's name. Pressing and releasing without a drag
 * toggles this object as the selection, and dragging clears the selection.
 */
using UnityEngine;

public class ItemIntroduction : MonoBehaviour {

	public bool	tryToSelect;
	
	void Update () {
		if(transform.FindChild("Icon").GetComponent<UISprite>().spriteName != this.name){
			transform.FindChild("Icon").GetComponent<UISprite>().spriteName = this.name;
		}
	}
	
	void OnPress(bool bpress){
		if(bpress){
			tryToSelect = true;
		}
		else if(tryToSelect){
			//按下后没有拖动物体 改为被点中的物体
			if(GameController.selectedObject != this.gameObject){
				GameController.selectedObject = this.gameObject;
			}
			else{
				GameController.selectedObject = null;
			}
		}
	}
	
	void OnDrag(Vector2 delta){
		tryToSelect = false;
		GameController.selectedObject = null;
	}
}
