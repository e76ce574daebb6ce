using UnityEngine;

/// <summary>
/// A stretch of an ocean: its bottles and enemies are its children.
/// </summary>
public class LevelSegment : MonoBehaviour
{
}
