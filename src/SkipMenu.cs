/*
 * Holds references to two buttons and has no behavior.
 */
using UnityEngine;

public class SkipMenu : MonoBehaviour {

    public UIButton facebookButton;
    public UIButton skipButton;

}
