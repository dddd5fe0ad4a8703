using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's missile warning: keeps the missiles that fly at the Player.
/// </summary>
public class MissileDetection : MonoBehaviour {

	private static MissileDetection instance;
	
	public List<MissileController> missiles = new List<MissileController>();
	
	public static MissileDetection Instance { get { return instance;}}
	
	void Awake() {
		instance = this;
	}
	
	public void AddMissile(MissileController missile) {
		this.missiles.Add(missile);
	}
	
	public void RemoveMissile(MissileController missile) {
		this.missiles.Remove(missile);
	}
}
