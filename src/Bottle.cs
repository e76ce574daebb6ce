using UnityEngine;

public class Bottle : MonoBehaviour
{
    public bool hasPlayerCollected;

    // Its place among the bottles that the run met (Game.MeetSegment).
    public int runIndex;

    /// <summary>
    /// A taken bottle fades out; it stays in place, so that the ghost can still take it too.
    /// </summary>
    public void Collect()
    {
        GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0f);
    }
}
