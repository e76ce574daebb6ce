/*
 * Holds a public pause button reference and no behaviour.
 */
using UnityEngine;

public class PersistantMenu : MonoBehaviour
{
    public UIButton pauseButton;
}
