public enum MissionType {
	DEFEND, DESTROY
}
