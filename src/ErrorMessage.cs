/*
 * Marks the error panel and holds its label, which Scenes.MainMenu wires in.
 */
using UnityEngine;

public class ErrorMessage : MonoBehaviour
{
    public UILabel errorLabel;
}
