using UnityEngine;

/// <summary>
/// Singleton holding the scene's current mission.
/// </summary>
public class MissionManager : MonoBehaviour {

	private static MissionManager instance;
	
	public Mission currentMission;
	
	public static MissionManager Instance { get { return instance;}}
	public Mission CurrentMission { get { return currentMission;}}
	
	void Awake() {
		instance = this;
	}
}
