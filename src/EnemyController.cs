using UnityEngine;

public class EnemyController : MonoBehaviour {
	public string enemyName;
}
