using UnityEngine;

/// <summary>
/// The player's mover; its Rigidbody carries the player's velocity.
/// </summary>
public class MoverController : MonoBehaviour {

	private static MoverController instance;
	
	public static MoverController Instance { get { return instance;}}
	
	void Awake() {
		instance = this;
	}
}
