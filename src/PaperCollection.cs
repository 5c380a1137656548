/*
 * Pressing sends this object's name, parsed as an int, to ShowPaperInfo on the Collection object.
 */
using UnityEngine;

public class PaperCollection : MonoBehaviour
{
	GameObject collection;

	void Awake()
	{
		collection = GameObject.Find("Collection");
	}

	void OnPress(bool bpress)
	{
		if (bpress)
		{
			collection.SendMessage("ShowPaperInfo", int.Parse(name));
		}
	}
}
