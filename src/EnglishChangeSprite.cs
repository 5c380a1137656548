/*
 * Keeps the sprite matched to saved settings: CheckTitle when CheckVersion is 1, otherwise the
 * name for Language CN, for TC, or for any other value.
 */
using UnityEngine;

public class EnglishChangeSprite : MonoBehaviour
{
	public string chineseSpriteName;
	public string englishSpriteName;
	public string tChineseSpriteName;
	
	void Update ()
	{
		if(PlayerPrefs.GetInt("CheckVersion") == 1)
		{
			// Assigns and resizes only when the name differs, so MakePixelPerfect runs once per
			// change rather than every frame.
			if(GetComponent<UISprite>().spriteName != "CheckTitle")
			{
				GetComponent<UISprite>().spriteName = "CheckTitle";
				GetComponent<UISprite>().MakePixelPerfect();
			}
		}
		else if(PlayerPrefs.GetString("Language") == "CN")
		{
			if(GetComponent<UISprite>().spriteName != chineseSpriteName)
			{
				GetComponent<UISprite>().spriteName = chineseSpriteName;
				GetComponent<UISprite>().MakePixelPerfect();
			}
		}
		else if(PlayerPrefs.GetString("Language") == "TC")
		{
			if(GetComponent<UISprite>().spriteName != tChineseSpriteName)
			{
				GetComponent<UISprite>().spriteName = tChineseSpriteName;
				GetComponent<UISprite>().MakePixelPerfect();
			}
		}
		else
		{
			if(GetComponent<UISprite>().spriteName != englishSpriteName)
			{
				GetComponent<UISprite>().spriteName = englishSpriteName;
				GetComponent<UISprite>().MakePixelPerfect();
			}
		}
	}
}
