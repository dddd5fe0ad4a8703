using UnityEngine;

/// <summary>
/// Hit points of an enemy or of the DefendTarget; when they first reach zero the enemy's death
/// starts.
/// </summary>
public class DamageReceiver : MonoBehaviour {

	public float hitPoints = 100;
	
	public EnemyAI EnemyAI { get; set; }
	public float HitPointsLeft { get { return hitPoints;}}
	
	public void ApplyDamage(float damage) {
		if (hitPoints <= 0) return;
		hitPoints -= damage;
		if (hitPoints > 0) return;
		
		// Enemies that don't hand themselves in are taken from this object; the DefendTarget has none.
		if (EnemyAI == null) EnemyAI = GetComponent<EnemyAI>();
		if (EnemyAI == null) return;
		EnemyAI.StartDeath();
		EnemyAI.Destroyed();
	}
}
