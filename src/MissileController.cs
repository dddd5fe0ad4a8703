using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the missiles: once started it flies forward at currentSpeed, turning toward its target
/// while that is farther than minAimDistance; a hit or the end of its life time stops it.
/// </summary>
public abstract class MissileController : MonoBehaviour {

	public float speed = 300;
	public float damage = 50;
	public float lifeTime = 10;
	public float minAimDistance = 100;
	public float turnSpeed = 2;
	
	protected Transform target;
	protected float currentSpeed;
	protected float sqrMinAimDistance;
	protected bool stop = true;
	
	public GameObject Owner { get; set; }
	
	public abstract void Starter(Transform target, float speed);
	
	void FixedUpdate() {
		if (stop) return;
		Vector3 toTarget = target.position - transform.position;
		if (toTarget.sqrMagnitude > sqrMinAimDistance) {
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(toTarget), turnSpeed * Time.deltaTime);
		}
		transform.position = transform.position + transform.forward * (currentSpeed * Time.deltaTime);
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.gameObject == Owner) return;
		TargetHit(transform.position, transform.rotation, other.gameObject);
		Stop();
	}
	
	IEnumerator LifeControl() {
		yield return new WaitForSeconds(lifeTime);
		Stop();
	}
	
	void Stop() {
		this.stop = true;
		OnStop();
		Disable();
	}
	
	protected virtual void OnStop() {
		StopCoroutine("LifeControl");
	}
	
	protected abstract void TargetHit(Vector3 pos, Quaternion rot, GameObject hitObj);
	
	protected abstract void Disable();
}
