[System.Serializable]
public class Mission {
	public MissionType type;
}
