using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Brings in the current ocean's level segments in turn, one every segmentDuration seconds,
/// scrolls them down and removes them once past. In the tutorial it keeps bringing them.
/// </summary>
public class Spawner : MonoBehaviour
{
    public List<Ocean> oceans;
    public int oceanNum;
    public Ocean currentOcean;

    // True once all of the ocean's segments have had their time.
    public bool levelGone;
    public bool isTutorial = true;

    public float spawnY = 8f;
    public float removeY = -14f;

    int segmentNum;
    float segmentTimer;
    readonly List<LevelSegment> segments = new List<LevelSegment>();

    void Awake()
    {
        currentOcean = oceans[oceanNum];
        StartOcean();
    }

    public void RestartGame()
    {
        oceanNum = 0;
        currentOcean = oceans[0];
        StartOcean();
    }

    public void StartOcean()
    {
        foreach (LevelSegment segment in segments)
        {
            Destroy(segment.gameObject);
        }
        segments.Clear();
        segmentNum = 0;
        // The first segment comes in at once.
        segmentTimer = currentOcean.segmentDuration;
        levelGone = false;
    }

    void Update()
    {
        if (Game.instance.isPaused || Game.instance.isGameOver)
        {
            return;
        }

        foreach (LevelSegment segment in segments.ToArray())
        {
            segment.transform.position -= new Vector3(0f, currentOcean.scrollSpeed * Time.deltaTime, 0f);
            if (segment.transform.position.y < removeY)
            {
                segments.Remove(segment);
                Destroy(segment.gameObject);
            }
        }

        if (levelGone)
        {
            return;
        }

        segmentTimer += Time.deltaTime;
        if (segmentTimer < currentOcean.segmentDuration)
        {
            return;
        }
        segmentTimer -= currentOcean.segmentDuration;

        if (isTutorial || segmentNum < currentOcean.segments.Count)
        {
            LevelSegment segment = Instantiate(currentOcean.segments[segmentNum % currentOcean.segments.Count]);
            segment.transform.parent = transform;
            segment.transform.position = new Vector3(0f, spawnY, 0f);
            segments.Add(segment);
            segmentNum++;
            Game.instance.MeetSegment(segment);
        }
        else
        {
            levelGone = true;
        }
    }
}
