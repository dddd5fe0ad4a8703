/*
 * Vehicle enemy on a path whose renderer is shown only while the Player object is within distance,
 * checked once a second. Destroyed hands it to physics with a random push and spin, then removes
 * it after 10 seconds.
 */
using System;
using System.Collections;
using UnityEngine;

public class VehicleAI : EnemyAI {

	public Renderer render;
	public int distance;
	PathFollower pathF;
	public Vector3 randomForce, randomRotation;

	protected override void OnStart() {
		this.target = GameObject.FindWithTag("Player");
		this.damageReceiver = GetComponent<DamageReceiver>();
		this.pathF = GetComponent<PathFollower>();
		StartCoroutine("CheckDistance");
	}
	
	protected override void OnFixedUpdate() {
		
	}
	
	void Update () {
		// Pressing Y deals 50 damage to this vehicle.
		if (Input.GetKeyDown(KeyCode.Y)) {
			damageReceiver.ApplyDamage(50);
		}
	}
	
	IEnumerator CheckDistance() {
		while (true) {
			yield return new WaitForSeconds(1);
			if (Vector3.Distance(transform.position, target.transform.position) < distance) {
				render.enabled = true;
			}else {
				render.enabled = false;
			}
		}
	}
	
	public override void Destroyed() {
		pathF.enabled = false;
		// Turning gravity on and kinematic off lets the rigidbody fall and respond to the forces
		// below.
		rigidbody.useGravity = true;
		rigidbody.isKinematic = false;
		Vector3 forceRnd;
		// Each axis is random within plus or minus randomForce; with randomForce (0, 10, 0), only
		// vertical speed changes, by up to 10.
		forceRnd.x = UnityEngine.Random.Range (-randomForce.x, randomForce.x);
		forceRnd.y = UnityEngine.Random.Range (-randomForce.y, randomForce.y);
		forceRnd.z = UnityEngine.Random.Range (-randomForce.z, randomForce.z);
		
		Vector3 torqueRnd;
		torqueRnd.x = UnityEngine.Random.Range (-randomRotation.x, randomRotation.x);
		torqueRnd.y = UnityEngine.Random.Range (-randomRotation.y, randomRotation.y);
		torqueRnd.z = UnityEngine.Random.Range (-randomRotation.z, randomRotation.z);
		rigidbody.AddForce (forceRnd, ForceMode.VelocityChange);
		rigidbody.AddTorque (torqueRnd, ForceMode.VelocityChange);
		// Visibility checks stop, so the wreck stays visible until it is removed.
		StopCoroutine("CheckDistance");
		StartCoroutine("Explode");
	}
	
	IEnumerator Explode() {
		yield return new WaitForSeconds(10);
		Destroy(gameObject);
	}
}
