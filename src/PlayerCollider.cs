/*
 * Forwards each physics step of trigger overlap to the assigned Player's MeetEvent.
 */
using UnityEngine;

public class PlayerCollider : MonoBehaviour
{
    public Player player;

    private void OnTriggerStay(Collider other) 
    {
	    player.MeetEvent(other);
    }
	
}
