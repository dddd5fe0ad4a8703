using UnityEngine;

public class ChooseController : MonoBehaviour {
	public delegate void Callback();
}
