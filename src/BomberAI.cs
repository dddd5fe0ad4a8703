/*
 * Enemy that, once the bomb flag is set and it comes within 4500 units of the DefendTarget object,
 * drops its preloaded bombs one at a time. OnStart creates bombAmmo inactive bombs as children,
 * pitched to 120 degrees; Bomb releases them at bombingInterval.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BomberAI : EnemyAI {
	
	public GameObject bombPref;
	public int bombAmmo;
	public float bombingInterval;
	
	
	private List<GameObject> bombs;
	
	public bool bomb;
	private bool bombing = false;

	protected override void OnStart() {
		this.target = GameObject.FindGameObjectWithTag("DefendTarget");
		this.bombs = new List<GameObject>();
		
		GameObject bomb;
		Vector3 rt = transform.rotation.eulerAngles;
		rt.x = 120;
		for (int i = 0; i < this.bombAmmo; i++) {
			bomb = Instantiate(this.bombPref, transform.position, Quaternion.Euler(rt)) as GameObject;
			bomb.transform.parent = transform;
			this.bombs.Add(bomb);
			bomb.SetActive(false);
		}
	}
	
	protected override void OnFixedUpdate() {
		if (!bomb) return;
		
		// bombing is never cleared, so the run starts only once.
		if (!bombing) {
			if ((target.transform.position - transform.position).magnitude < 4500){
				this.bombing = true;
				StartCoroutine("Bomb");
			}
		}
	}
	
	private IEnumerator Bomb() {
		foreach (GameObject go in bombs) {
			// Unparenting lets each bomb move independently of the bomber; velo is added as an
			// instant velocity along the bomb's local up.
			go.transform.parent = null;
			go.SetActive(true);
			go.rigidbody.AddRelativeForce(Vector3.up * this.velo, ForceMode.VelocityChange);
			yield return new WaitForSeconds(bombingInterval);
		}
	}

}
