using UnityEngine;

/// <summary>
/// While enabled, moves its object toward the current waypoint at its speed; the next waypoint
/// comes with the SetWayPoint message that WayPointController sends, and null ends the route.
/// </summary>
public class PathFollower : MonoBehaviour {

	public Transform wayPoint;
	public float speed = 10;
	
	void FixedUpdate() {
		if (wayPoint == null) return;
		Vector3 dir = wayPoint.position - transform.position;
		float move = speed * Time.deltaTime;
		transform.position = dir.magnitude <= move ? wayPoint.position : transform.position + dir * (move / dir.magnitude);
	}
	
	void SetWayPoint(Transform wp) {
		this.wayPoint = wp;
	}
}
