using UnityEngine;

public static class RectUtility {

	/// <summary>
	/// prop holds fractions of the area's width and height; the result is in pixels, relative to
	/// the area.
	/// </summary>
	public static Rect PropToRect(Rect prop, Rect area) {
		return new Rect(prop.x * area.width, prop.y * area.height, prop.width * area.width, prop.height * area.height);
	}
}
