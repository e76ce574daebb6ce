using UnityEngine;

public class Enemy : MonoBehaviour
{
    public bool hasHit;

    // Its place among the enemies that the run met (Game.MeetSegment).
    public int runIndex;
}
