/*
 * Forwards a press to GameController.BuffButtonClicked, and on release clears the static
 * GameController.selectedObject.
 */
using UnityEngine;

public class BuffUI
    : MonoBehaviour {
        /// <summary>
        /// 按下键时
        /// </summary>
        /// <param name="bpress"></param>
        void OnPress(bool bpress)
        {
            if (bpress) 
                GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().BuffButtonClicked();
            
            else 
                //没有按下时将点击对象设为null
                GameController.selectedObject = null;
            
        }
    }
