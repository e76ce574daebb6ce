/*
 * Makes this camera sort transparent objects orthographically.
 */
using UnityEngine;

public class SortOrthographic : MonoBehaviour {

	void Awake () {
        GetComponent<Camera>().transparencySortMode = TransparencySortMode.Orthographic;
	}
	
}
