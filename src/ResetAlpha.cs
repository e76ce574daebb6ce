/*
 * Sets the attached UIButton's default color to opaque white.
 */
using UnityEngine;

public class ResetAlpha : MonoBehaviour {

	public void DoReset()
	{
        GetComponent<UIButton>().defaultColor = new Color(1f, 1f, 1f, 1f);		
	}		
}
