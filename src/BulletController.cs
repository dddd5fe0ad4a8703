using UnityEngine;

/// <summary>
/// A pooled bullet, moved by AmmoPool; it goes back to the pool when its flight ends or it hits
/// the other side.
/// </summary>
public class BulletController : MonoBehaviour {

	public float speed = 1000;
	public float lifeTime = 2;
	public float damage = 10;
	public bool isPlayerBullet;
	
	private float flightLeft;
	
	public void StartedAt(Vector3 pos, Quaternion rot) {
		transform.position = pos;
		transform.rotation = rot;
		this.flightLeft = lifeTime;
	}
	
	public void OnUpdate(float step) {
		transform.position = transform.position + transform.forward * (speed * step);
		this.flightLeft -= step;
		if (this.flightLeft <= 0) BackToPool();
	}
	
	void OnTriggerEnter(Collider other) {
		// Enemy bullets pass through enemies, player bullets through the player.
		if (other.CompareTag(isPlayerBullet ? "Player" : "Enemy")) return;
		other.gameObject.SendMessageUpwards("ApplyDamage", this.damage, SendMessageOptions.DontRequireReceiver);
		AmmoPool.Instance.PlayHitSound();
		BackToPool();
	}
	
	void BackToPool() {
		if (isPlayerBullet) {
			AmmoPool.Instance.PushPlayerBullet(this);
		}else {
			AmmoPool.Instance.PushEnemyBullet(this);
		}
	}
}
