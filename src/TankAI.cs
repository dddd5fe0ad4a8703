/*
 * Tank enemy that follows a path, fires pooled bullets with a lead on the player's motion while
 * its target is in range, and removes itself 60 seconds after Destroyed. The target follows
 * attackTarget: the DefendTarget object or enemyAimTgt. CheckDistance starts and stops Shoot
 * through the shoot flag every half second.
 */
using System;
using System.Collections;
using UnityEngine;

public class TankAI : EnemyAI {
	
	public Transform body;
	public GameObject explosion;

	PathFollower pathF;
	
	bool shoot = false;
	Vector3 targetDir;
	float step;
	Vector3 newDir;
	Vector3 mgunRt;
	public bool attackTarget = false;

	protected override void OnStart() {
		if (attackTarget){
			target = GameObject.FindWithTag("DefendTarget");
		}else{
			target = GameObject.FindWithTag("enemyAimTgt");
		}
		
		this.damageReceiver = GetComponent<DamageReceiver>();
		this.pathF = GetComponent<PathFollower>();
		StartCoroutine("CheckDistance");
	}

	public override void Reactivate() {
		StartCoroutine("CheckDistance");
	}
	
	void FixedUpdate() {
		// Path following stops once hit points reach zero; this is checked every physics step.
		if (this.damageReceiver.HitPointsLeft <= 0) {
			this.pathF.enabled = false;
    	}
	}
	
	IEnumerator CheckDistance() {
		while (true) {
			yield return new WaitForSeconds(0.5f);
			
			if (Vector3.Distance(transform.position, target.transform.position) < shootDistance) {
				if (!shoot) {
					StartCoroutine("Shoot");
					if (machinegun.audio) machinegun.audio.Play();
				}
			}else {
				if (shoot) {
					shoot = false;
					if (machinegun.audio) machinegun.audio.Stop();
				}
			}
			
			if (damageReceiver.HitPointsLeft <= 0) {
				
				// Only Shoot stops; shoot stays true, so the range loop does not restart it and
				// keeps running until Destroyed stops it.
				StopCoroutine("Shoot");
			}
		}
	}
	
	IEnumerator Shoot() {
		shoot = true;
		while (shoot) {
			float distance = Vector3.Distance(transform.position, target.transform.position);
			// The lead is player speed times distance over 1200: at speed 200 and distance 300 the
			// aim point is 50 units along the target's forward.
			float playerProjection = (MoverController.Instance.rigidbody.velocity.magnitude * distance) / 1200;
			Vector3 futurePos = target.transform.position + (target.transform.forward * playerProjection);
			///Criando uma predicao de tiro .. auto lock
			
			machinegun.LookAt(futurePos);
			mgunRt = machinegun.rotation.eulerAngles - transform.rotation.eulerAngles;
			if (Mathf.Abs(Mathf.DeltaAngle(0, mgunRt.y)) < 60) {
				Vector3 accuracyRnd = new Vector3(UnityEngine.Random.Range(-accuracy, accuracy), UnityEngine.Random.Range(-accuracy, accuracy), 0);
				Quaternion rot = new Quaternion();
				rot.eulerAngles = machinegun.eulerAngles + accuracyRnd;
				AmmoPool.Instance.PopEnemyBullet(machinegun.position, rot);
			}
			yield return new WaitForSeconds(shootInterval);
		}
	}
	
	public override void Destroyed() {
		this.pathF.enabled = false;
		// Stopping by name works because both loops were started by name.
		StopCoroutine("CheckDistance");
		StopCoroutine("Shoot");
		StartCoroutine("Explode");
		if (machinegun.audio) machinegun.audio.Stop();
		
	}
	
	IEnumerator Explode() {
		// The wreck stays for 60 seconds before the object is destroyed.
		yield return new WaitForSeconds(60);
		Destroy(gameObject);
	}
	
}
