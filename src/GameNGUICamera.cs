using UnityEngine;

/// <summary>
/// Its Awake is empty, so this component adds no behaviour.
/// </summary>
public class GameNGUICamera : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	
	}
}
