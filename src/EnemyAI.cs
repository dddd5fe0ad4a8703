/*
 * Base enemy behaviour: Unity's Start and FixedUpdate forward to the virtual OnStart and
 * OnFixedUpdate that each enemy type overrides. After OnStart, Start finds the child
 * EnemyController and copies enemyName to it. Waypoint triggers deliver SetWayPoint by message,
 * and a null waypoint marks the route finished.
 */
using UnityEngine;

public class EnemyAI : MonoBehaviour {
	
	
	public string enemyName;
	public int reward;
	public TargetType type;
	
	public float velo = 100f;
	public float shootInterval = 0.2f;
	public Transform machinegun;
	public float shootDistance;
	public float accuracy;
	public float rotationSpeed;
	public bool isStaticGrounded = false;
	public bool lockAgmOnly = false;
	public bool showGuideArrow;
	public bool isBoss;
	public LayerMask groundTouchMask;
	public GameObject arrowModel;
	
	
	/// <summary>
	/// Holds (0, -1, 0) until the first waypoint arrives.
	/// </summary>
	protected Vector3 wayPoint = -Vector3.up;
	protected GameObject target;
	protected DamageReceiver damageReceiver;
	protected GameObject chasePoint;
	protected bool finished = false;
	public EnemyController controller;
	

	private void Start () {
		// OnStart runs first, so subclass setup happens before the controller lookup.
		OnStart();
		
		controller = GetComponentInChildren<EnemyController>();
		controller.enemyName = enemyName;
	}


	private void FixedUpdate () {
		OnFixedUpdate();
	}
	
	protected virtual void OnStart() {
		this.target = GameObject.FindWithTag ("Player");
		this.damageReceiver = GetComponent<DamageReceiver>();
		
		controller = GetComponentInChildren<EnemyController>();
		controller.enemyName = enemyName;
	}
	
	protected virtual void OnFixedUpdate() {
		
	}
	

	protected virtual void SetWayPoint(Transform wp) {
		// A missing next waypoint ends the route; subclasses read finished to stop acting.
		if (wp == null) {
			this.finished = true;
			return;
		}
		if (this.wayPoint == wp.position) return;
		this.wayPoint = wp.position;
	}
	
	public virtual void Reactivate() {
	
	}
	
	public virtual void StartDeath(){
		// arrowModel is only touched when the guide arrow is enabled.
		if (showGuideArrow){
			arrowModel.SetActive(false);
		}
	}
	
	public virtual void Destroyed() {
	}
	
}
