/*
 * On each fixed step there is a 10 percent chance of a menu bubble, placed under menu at local x
 * -8 to 8, y 0 and z 2 to 4.
 */
using UnityEngine;

public class SpriteBubbleBlower : MonoBehaviour {

    public MenuSpriteBubble bubblePrefab;

    public GameObject menu;

    void FixedUpdate()
    {
        if (Random.Range(0f, 1f) < 0.1f)
        {
            MenuSpriteBubble bubble = Instantiate(bubblePrefab);
            bubble.transform.parent = menu.transform;
            bubble.transform.localPosition = new Vector3(Random.Range(-8f, 8f), Random.Range(0f, 0f), Random.Range(2f, 4f));
        }
    }

}
