/*
 * Shows on screen, on every GUI pass, the straight-line distance from this object to the object
 * tagged DefendTarget.
 */
using UnityEngine;

public class ATestPos : MonoBehaviour {
	
	GameObject target ;
	
	void Start () {
		this.target = GameObject.FindGameObjectWithTag("DefendTarget");
	}
	
	void Update () {
	
	}
	
	void OnGUI() {
		GUILayout.Label(string.Empty + (this.target.transform.position - transform.position).magnitude);
	}
}
