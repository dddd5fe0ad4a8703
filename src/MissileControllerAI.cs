/*
 * Enemy missile that registers itself with MissileDetection while chasing a target tagged Player,
 * deals damage by message on a hit, and returns to the MissilePool enemy buffer when disabled.
 */
using UnityEngine;

public class MissileControllerAI : MissileController {
	public MissileDetection mDetector;
	
	public override void Starter (Transform target, float speed){
		this.target = target;
		this.currentSpeed = speed;
		// Squared, so range checks can compare squared distances.
		this.sqrMinAimDistance = minAimDistance * minAimDistance;
		stop = false;
		
		if (target.CompareTag("Player"))
        	MissileDetection.Instance.AddMissile(this);
		
		StartCoroutine("LifeControl");
	}
	
	protected override void OnStop(){
		base.OnStop();
		if (target.CompareTag("Player"))
			MissileDetection.Instance.RemoveMissile(this);
	}
	
	protected override void TargetHit (Vector3 pos, Quaternion rot, GameObject hitObj){
		if (hitObj != null) {
			// Sends ApplyDamage up the hit object's hierarchy; objects without a receiver are
			// ignored.
			hitObj.SendMessageUpwards("ApplyDamage", this.damage, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	protected override void Disable() {
		if (target.CompareTag("Player"))
			MissileDetection.Instance.RemoveMissile(this);
			
		MissilePool.Instance.BackToEnemyBuffer(this);
	}
}
