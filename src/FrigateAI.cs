/*
 * Frigate enemy that keeps its machine gun aimed ahead of the player's motion and, in defend
 * missions, fires a missile at the DefendTarget object every missileLaunchDelay seconds while it
 * still has hit points.
 */
using UnityEngine;
using System.Collections;

public class FrigateAI : EnemyAI {
	
	public float missileLaunchDelay = 5; 
	public Transform missilePrefab;
	
	GameObject secondaryTarget;
	float delay = 0;
	bool attackTarget;

	protected override void OnStart() {
		base.OnStart();
		
		// Missiles are used only in DEFEND missions; otherwise secondaryTarget stays unset and
		// firing is skipped.
		this.attackTarget = MissionManager.Instance.CurrentMission.type == MissionType.DEFEND;
		
		if (!attackTarget) return;
		this.secondaryTarget = GameObject.FindWithTag("DefendTarget");
		this.delay = missileLaunchDelay;
	}
	
	protected override void OnFixedUpdate() {
		transform.position= transform.position + Vector3.zero;
	
		if (!target) return;
		
		float distance = Vector3.Distance(transform.position, target.transform.position);
		// The lead grows with player speed and distance: at speed 120 and distance 600 the aim
		// point is 60 units ahead along the target's forward.
		float playerProjection = (MoverController.Instance.rigidbody.velocity.magnitude * distance) / 1200;
		Vector3 futurePos = target.transform.position + (target.transform.forward * playerProjection);
		///Criando uma predicao de tiro .. auto lock
		
		machinegun.LookAt(futurePos);
		
		if (finished) return;
		
		
		if (!attackTarget) return;
		
		// The countdown is reset before each launch, so launches are spaced by missileLaunchDelay.
		if (this.delay > 0) {
			this.delay -= Time.deltaTime;
		}else {
			if (this.damageReceiver.HitPointsLeft > 0) {
				this.delay = missileLaunchDelay;
				StartCoroutine(FireMissile());
			}
		}
	}
	
	
	IEnumerator FireMissile() {
		Quaternion rot = new Quaternion();
		// A pitch of -90 points the missile's forward straight up at launch.
		rot.eulerAngles = new Vector3(-90, 0, 0);
		Transform missile = Instantiate(this.missilePrefab, transform.position, rot) as Transform;
		MissileControllerAI mCtrl = missile.GetComponent<MissileControllerAI>();
		mCtrl.Owner = gameObject;
		mCtrl.Starter(secondaryTarget.transform, mCtrl.speed);
		
		yield return new WaitForSeconds(0.5f);
		
		float counter = 2;
		// The impact point is jittered by up to 50 units along the target's forward and 5 along
		// its up.
		Vector3 impactPoint = secondaryTarget.transform.position + secondaryTarget.transform.forward * Random.Range(-50f, 50f) + secondaryTarget.transform.up * Random.Range(-5f, 5f);
		
		while (counter > 0) {
			// For two seconds the nose turns toward the point by a Time.deltaTime fraction each
			// frame; LookAt then snaps it onto the point exactly.
			missile.rotation = Quaternion.Slerp(missile.rotation, Quaternion.LookRotation(impactPoint - missile.position), Time.deltaTime);
			counter -= Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		missile.LookAt( impactPoint);
		
		
		yield break;
	}
}
