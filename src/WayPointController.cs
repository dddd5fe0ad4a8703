/*
 * Trigger that hands each Enemy-tagged collider the next waypoint through a SetWayPoint message.
 */
using UnityEngine;

public class WayPointController : MonoBehaviour {

	public Transform nextWayPoint;
	
	void OnTriggerEnter (Collider other) {
		if (other.tag != "Enemy") return;
		
		other.SendMessage("SetWayPoint", nextWayPoint, SendMessageOptions.DontRequireReceiver);
		
	}
}
