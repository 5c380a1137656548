using UnityEngine;

/// <summary>
/// This holds data only; Start and Update are empty.
/// </summary>
public class WeaponSpeIcon : MonoBehaviour {

	public bool isHeroBuff;
	public int speBuffID;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
