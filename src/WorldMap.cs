/*
 * A map panel that starts hidden. ShowOcean shows it at its stored start position with one ocean
 * marker lit; it then drifts down each frame and hides itself below y = -5.
 */
using UnityEngine;

public class WorldMap : MonoBehaviour
{
    public Vector3 startPosition;
    public tk2dSprite[] oceanMarkers;

    public float scrollSpeed = 3.0f;

    void Awake()
    {
        // This is captured before hiding, so each ShowOcean restarts from the position placed in
        // the scene.
        startPosition = transform.position;
        gameObject.SetActive(false);
    }

    void Update()
    {
        transform.position += new Vector3(0, -Time.deltaTime * scrollSpeed, 0);
        if( transform.position.y < -5.0f)
        {
            gameObject.SetActive(false);
        }
    }

    public void ShowOcean(int oceanNum)
    {
        gameObject.SetActive(true);
        transform.position = startPosition;

        foreach (tk2dSprite sprite in oceanMarkers)
        {
            sprite.gameObject.SetActive(false);
        }

        // oceanNum must index oceanMarkers; it leaves only that marker visible.
        oceanMarkers[oceanNum].gameObject.SetActive(true);
    }
}
