/*
 * Lets a postcard button ask the Collection object to show its details.
 */
using UnityEngine;

public class PostcardCollection : MonoBehaviour {

	GameObject collection;
	void Awake()
	{
		collection = GameObject.Find("Collection");
	}
	void OnPress(bool bpress)
	{
		if(bpress)
		{
			// The object's name must be an integer ID, or int.Parse throws.
			collection.SendMessage("ShowPostcardInfo",int.Parse(gameObject.name));
		}
	}

}
