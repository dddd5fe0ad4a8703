/*
 * Keeps pooled bullet objects for enemies and for players, so firing reuses inactive instances
 * instead of creating new ones. Awake registers the first instance as the shared Instance and
 * fills both queues; any later copy destroys itself. Pop takes a bullet from a queue, unparents
 * and places it, and adds it to the live list; Push parents it back, hides it and requeues it.
 * Live bullets are stepped by LazyUpdate every 0.05 seconds rather than by their own frame
 * updates. After DestroyBullets, pushed bullets are destroyed instead of requeued.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AmmoPool : MonoBehaviour {

	private static AmmoPool instance;

	
	
	public AudioClip[] ammoHitSnds;
	
	public int enemyBulletAmmount;
	public Transform enemyBulletPref;
	
	/// <summary>
	/// Inactive enemy bullets, parented under the pool until popped.
	/// </summary>
	private Queue<BulletController> enemyCachedBullets;
	
	private Material enemSharedMat;
	
	public int playerBulletAmmount;
	public Transform playerBulletPref;
	
	private Queue<BulletController> playerCachedBullets;
	
	private Material playerSharedMat;
	
	private BulletController enemyBulletReady;
	private BulletController playerBulletReady;


	public int particleAmmount;
	private int particleIndex = 0;
	
	private ParticleSystem[] particles;
	/// <summary>
	/// Bullets currently in flight; LazyUpdate steps them and Push removes them.
	/// </summary>
	private List<BulletController> liveBullets;
	/// <summary>
	/// Seconds between LazyUpdate passes, also passed to each bullet as its time step.
	/// </summary>
	private float interval = 0.05f;
	
	public static AmmoPool Instance { get { return instance;}}
	
	void Awake() {
	
		// A second pool in the scene removes itself, so Instance keeps pointing at the first.
		if (Instance != null) {
			Destroy (gameObject);
			return;
		}
		
		instance = this;
		
		InstantiateEnemyAmmo();
		
		InstantiatePlayerAmmo();
		
		this.liveBullets = new List<BulletController>();
		
	}
	
	void Start() {
		StartCoroutine("LazyUpdate");
	}
	
	IEnumerator LazyUpdate() {
		while (true) {
			for (int i = 0; i < this.liveBullets.Count; i++) {
				
				// Each bullet advances by the fixed interval, not by the real elapsed time.
				this.liveBullets[i].OnUpdate(interval);
			}
			yield return new WaitForSeconds(interval);
		}
	}
	
	
	
	void InstantiateEnemyAmmo() {
		this.enemyCachedBullets = new Queue<BulletController>();
		Transform at = Instantiate(this.enemyBulletPref) as Transform;
		at.gameObject.SetActive(false);
		for (int i = 0; i < this.enemyBulletAmmount; i++) {
			at = Instantiate(this.enemyBulletPref) as Transform;
			this.enemyCachedBullets.Enqueue(at.GetComponent<BulletController>());
			at.gameObject.transform.parent = transform;
			at.gameObject.SetActive(false);
		}
	}
	
	void InstantiatePlayerAmmo() {
		this.playerCachedBullets = new Queue<BulletController>();
		Transform at = Instantiate(this.playerBulletPref) as Transform;
		at.gameObject.SetActive(false);
		for (int i = 0; i < this.playerBulletAmmount; i++) {
			at = Instantiate(this.playerBulletPref) as Transform;
			this.playerCachedBullets.Enqueue(at.GetComponent<BulletController>());
			at.gameObject.transform.parent = transform;
			at.gameObject.SetActive(false);
		}
	}
	
	public void PopEnemyBullet(Vector3 pos, Quaternion rot) {
		// Nothing fires once all cached bullets are live, so the pool size caps bullets in flight.
		if (this.enemyCachedBullets.Count == 0) return;
		this.enemyBulletReady = this.enemyCachedBullets.Dequeue();
		this.enemyBulletReady.transform.gameObject.SetActive(true);
		// Detached from the pool so it moves in world space rather than with the pool.
		this.enemyBulletReady.gameObject.transform.parent = null;
		this.enemyBulletReady.StartedAt(pos, rot);
		this.liveBullets.Add(enemyBulletReady);
	}
	
	public void PushEnemyBullet(BulletController bullet) {
		// Once DestroyBullets has disabled the pool, returning bullets are destroyed instead of
		// requeued.
		if (!enabled) {
			this.liveBullets.Remove(bullet);
			Destroy(bullet.gameObject);
			return;
		}
		bullet.transform.parent = transform;
		// Parked at the origin while hidden.
		bullet.transform.position = Vector3.zero;
		bullet.gameObject.SetActive(false);
		this.enemyCachedBullets.Enqueue(bullet);
		this.liveBullets.Remove(bullet);
	}
	
	public void PopPlayerBullet(Vector3 pos, Quaternion rot) {
		if (this.playerCachedBullets.Count == 0) return;
		this.playerBulletReady = this.playerCachedBullets.Dequeue();
		this.playerBulletReady.transform.gameObject.SetActive(true);
		this.playerBulletReady.gameObject.transform.parent = null;
		this.playerBulletReady.StartedAt(pos, rot);
		this.liveBullets.Add(this.playerBulletReady);
	}
	
	public void PushPlayerBullet(BulletController bullet) {
		if (!enabled) {
			this.liveBullets.Remove(bullet);
			Destroy(bullet.gameObject);
			return;
		}
		bullet.transform.parent = transform;
		bullet.transform.position = Vector3.zero;
		bullet.gameObject.SetActive(false);
		this.playerCachedBullets.Enqueue(bullet);
		this.liveBullets.Remove(bullet);
	}
	
	public void DestroyBullets() {
		// Disabling first makes every bullet pushed afterwards take the destroy branch in Push.
		enabled = false;
		while (this.enemyCachedBullets.Count > 0) {
			Destroy(this.enemyCachedBullets.Dequeue().gameObject);
		}
		
		while (this.playerCachedBullets.Count > 0) {
		Destroy(this.playerCachedBullets.Dequeue().gameObject);
		}
	}
	
	public void PlayHitSound() {
		// The integer Random.Range excludes its upper bound, so any index from 0 to Length-1 can
		// be chosen.
		audio.clip = ammoHitSnds[Random.Range(0, ammoHitSnds.Length)];
		audio.Play();
	}
	
}
