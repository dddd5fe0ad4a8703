/*
 * Ship enemy with a machine gun and a missile launcher. OnStart picks the DefendTarget object when
 * attackTarget is set and enemyAimTgt otherwise, links itself to its DamageReceiver, and starts
 * two loops. CheckDistance toggles Shoot by range every half second; ShootMissile launches a
 * missile every missileInterval while the target is within missileDistance. Death stops both guns.
 */
using System;
using System.Collections;
using UnityEngine;

public class ShipAI : EnemyAI {
	
	
	public Transform body;
	public GameObject missilePrefab;
	public Transform missileLauncher;
	public float missileDistance = 5000;
	public float missileInterval;
	
	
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
		
		damageReceiver = GetComponent<DamageReceiver>();
		// Gives the DamageReceiver a reference back to this AI.
		damageReceiver.EnemyAI = this;
		StartCoroutine("CheckDistance");
		StartCoroutine("ShootMissile");
		
	}
	
	
	
	protected override void OnFixedUpdate() {
		// Moves 0.01 units along local x and local z each physics step, which is 0.5 units per
		// second per axis at 50 steps per second.
		transform.Translate(0.01f,0,0.01f);
	}
	
	public override void Reactivate() {
		StartCoroutine("CheckDistance");
		StartCoroutine("ShootMissile");
	}
	
	IEnumerator CheckDistance() {
		while (true) {
			yield return new WaitForSeconds(0.5f);
			
			if (Vector3.Distance(transform.position, target.transform.position) < shootDistance) {
				if (!shoot) {
					StartCoroutine("Shoot");
					
					// The gun's audio is optional, so every call checks for it first.
					if (machinegun.audio) machinegun.audio.Play();
				}
			}else {
				// Leaving range resets the turret body to its rest orientation and stops the gun sound.
				if (shoot) {
					shoot = false;
					if (machinegun.audio) machinegun.audio.Stop();
					
					body.localRotation = Quaternion.identity;
					
				}
			}
			
			// Death stops both guns and this range loop.
			if (damageReceiver.HitPointsLeft <= 0) {
				StopCoroutine("Shoot");
				StopCoroutine("ShootMissile");
				if (machinegun.audio) machinegun.audio.Stop();
				yield break;
			}
		}
	}
	
	IEnumerator Shoot() {
		shoot = true;
		while (shoot) {
			machinegun.LookAt(target.transform);
			// The angle is measured against the ship's own transform rather than the body.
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
	
	IEnumerator ShootMissile() {
		while (true){
			yield return new WaitForSeconds(missileInterval);
			if (Vector3.Distance(transform.position, target.transform.position) < missileDistance) {
				// Missiles spawn at the machine gun's position and facing and are started at this
				// ship's velo speed.
				GameObject missile = Instantiate (missilePrefab, machinegun.position, machinegun.rotation) as GameObject;
				MissileController mCtrl = missile.GetComponent<MissileControllerAI>();
				mCtrl.Owner = gameObject;
				mCtrl.Starter(this.target.transform, this.velo);
			}
		}
		
	}
	
	
	public override void Destroyed() {
	}
	
}
