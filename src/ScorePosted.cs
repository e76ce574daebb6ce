using UnityEngine;

/// <summary>
/// The score-posted panel; its button calls MenuSystem.ShowScorePosted.
/// </summary>
public class ScorePosted : MonoBehaviour
{
}
