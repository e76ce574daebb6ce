using UnityEngine;

/// <summary>
/// Rises from the octopus and is destroyed once out of sight above the screen.
/// </summary>
public class Bubble : MonoBehaviour
{
    public float speed = 2f;
    public float topY = 8f;

    void Update()
    {
        if (Game.instance.isPaused)
        {
            return;
        }
        transform.position += new Vector3(0f, speed * Time.deltaTime, 0f);
        if (transform.position.y > topY)
        {
            Destroy(gameObject);
        }
    }
}
