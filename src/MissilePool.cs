using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton keeping the enemy missiles that have left play, hidden under the pool.
/// </summary>
public class MissilePool : MonoBehaviour {

	private static MissilePool instance;
	
	private Queue<MissileController> enemyBuffer = new Queue<MissileController>();
	
	public static MissilePool Instance { get { return instance;}}
	
	void Awake() {
		instance = this;
	}
	
	public void BackToEnemyBuffer(MissileController missile) {
		missile.gameObject.SetActive(false);
		missile.transform.parent = transform;
		this.enemyBuffer.Enqueue(missile);
	}
}
