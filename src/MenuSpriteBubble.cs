using UnityEngine;

/// <summary>
/// A menu bubble from SpriteBubbleBlower: it rises and is destroyed once out of sight.
/// </summary>
public class MenuSpriteBubble : MonoBehaviour
{
    public float speed = 2f;
    public float topY = 12f;

    void Update()
    {
        transform.localPosition += new Vector3(0f, speed * Time.deltaTime, 0f);
        if (transform.localPosition.y > topY)
        {
            Destroy(gameObject);
        }
    }
}
