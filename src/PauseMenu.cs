using UnityEngine;

/// <summary>
/// The pause menu's panel; its buttons call MenuSystem.
/// </summary>
public class PauseMenu : MonoBehaviour
{
}
