/*
 * Helicopter enemy that aims at the enemyAimTgt object and fires pooled bullets while in range.
 * CheckDistance starts and stops Shoot every half second through the shared shoot flag.
 * OnFixedUpdate turns the body toward the target while shooting and back to identity rotation
 * otherwise, and Shoot releases a bullet every shootInterval.
 */
using UnityEngine;
using System.Collections;

public class HeliAI: EnemyAI {
	
	public Transform body;
	PathFollower pathF;
	
	bool shoot = false;
	Vector3 targetDir;
	float step;
	Vector3 newDir;
	Vector3 mgunRt;
	
	
	
	protected override void OnStart() {
		this.target = GameObject.FindWithTag("enemyAimTgt");
		this.damageReceiver = GetComponent<DamageReceiver>();
		this.pathF = GetComponent<PathFollower>();
		StartCoroutine("CheckDistance");
	}
	
	
	
	protected override void OnFixedUpdate() {
		// Lerp fraction per step: with rotationSpeed 2 and a 0.02 second step, the body covers 4
		// percent of the remaining angle.
		step = rotationSpeed * Time.deltaTime;
		if (shoot){
			targetDir = target.transform.position - body.position;
			body.rotation = Quaternion.Lerp(body.rotation, Quaternion.LookRotation(targetDir), step);
		}else{
			body.rotation = Quaternion.Lerp(body.rotation, Quaternion.identity, step);
		}
		
	}
	
	public override void Reactivate() {
		StartCoroutine("CheckDistance");
	}
	
	/// <summary>
	/// Range is checked every half second rather than every frame; this coroutine runs until
	/// stopped externally or the helicopter dies.
	/// </summary>
	IEnumerator CheckDistance() {
		while (true) {
			yield return new WaitForSeconds(0.5f);
			
			if (Vector3.Distance(transform.position, target.transform.position) < shootDistance) {
				// Shoot sets shoot as it starts, so a second copy is not started while one is
				// running.
				if (!shoot) {
					StartCoroutine("Shoot");
					this.machinegun.audio.Play();
				}
			}else {
				if (shoot) {
					// Clearing the flag ends Shoot's loop on its next pass.
					shoot = false;
					machinegun.audio.Stop();
				}
			}
			
			if (damageReceiver.HitPointsLeft <= 0) {
				StopCoroutine("Shoot");
				machinegun.audio.Stop();
				yield break;
			}
		}
	}
	
	IEnumerator Shoot() {
		shoot = true;
		while (shoot) {
			machinegun.LookAt(target.transform);
			mgunRt = machinegun.rotation.eulerAngles - body.rotation.eulerAngles;
			// DeltaAngle maps the yaw difference into -180..180, so 350 becomes -10; bullets fire
			// only within 60 degrees of the body's facing.
			if (Mathf.Abs(Mathf.DeltaAngle(0, mgunRt.y)) < 60) {
				// Random pitch and yaw offsets of up to accuracy degrees spread the shots.
				Vector3 accuracyRnd = new Vector3(Random.Range(-accuracy, accuracy), Random.Range(-accuracy, accuracy), 0);
				Quaternion rot = new Quaternion();
				rot.eulerAngles = machinegun.eulerAngles + accuracyRnd;
				AmmoPool.Instance.PopEnemyBullet(machinegun.position, rot);
			}
			yield return new WaitForSeconds(shootInterval);
		}
	}
	
	
}
