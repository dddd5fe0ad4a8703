using UnityEngine;

/// <summary>
/// A button that its owner draws from OnGUI; onExit runs when a press that began inside it is let
/// go inside it.
/// </summary>
[System.Serializable]
public class TouchButton {

	public Texture texture, onNormal, onPressed;
	public Rect rect;
	public System.Action onExit;
	
	// The screen area it answers to: pointer y counts from the bottom, GUI rects from the top.
	private Rect area;
	private bool pressed, wasDown;
	
	public void SetRectAndArea(Rect r) {
		this.rect = r;
		this.area = new Rect(r.x, Screen.height - r.y - r.height, r.width, r.height);
	}
	
	public void CheckAndDrawOnGUI() {
		bool inside = area.Contains(Input.mousePosition);
		bool down = Input.GetMouseButton(0);
		if (down && !wasDown) pressed = inside;
		if (!down && pressed) {
			pressed = false;
			if (inside && onExit != null) onExit();
		}
		this.wasDown = down;
		this.texture = pressed && inside ? onPressed : onNormal;
		GUI.DrawTexture(rect, texture);
	}
}
