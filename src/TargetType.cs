/// <summary>
/// The kinds of target the enemies stand for.
/// </summary>
public enum TargetType {
	HELICOPTER, SHIP, FRIGATE, TANK, VEHICLE, BOMBER
}
