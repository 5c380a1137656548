/*
 * In Update, plays EndAnim.mp4 full screen, cancellable by input, then loads the Menu scene.
 */
using UnityEngine;

public class EndAnimController : MonoBehaviour
{
	public EndAnimController()
	{
		
	}
	
	void Update()
	{
		Handheld.PlayFullScreenMovie("EndAnim.mp4",Color.black,FullScreenMovieControlMode.CancelOnInput);
		Application.LoadLevel("Menu");
	}
}
