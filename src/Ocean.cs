/*
 * Public data for an ocean: its level segments, a segment duration and a scroll speed.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ocean : MonoBehaviour
{
    public List<LevelSegment> segments;

    public float segmentDuration = 10f;
    public float scrollSpeed = 4f;
}
