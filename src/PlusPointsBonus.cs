/*
 * Pop-up bonus sprite that rises 3 units per second and grows from scale toward twice scale; after
 * 0.6 seconds it fades at 2 alpha per second and destroys itself once alpha drops below zero,
 * about 1.1 seconds in total from full opacity.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class PlusPointsBonus : MonoBehaviour {

    public tk2dSprite sprite;
    public float timer;

    public float scale = 0.5f;

    void Awake()
    {
        transform.localScale = new Vector3(scale, scale, scale);   
    }
    
    void Update()
    {
        timer += Time.deltaTime;

        transform.position += new Vector3(0f, Time.deltaTime * 3f, 0f);

        float newScale = transform.localScale.x + Time.deltaTime;
        if (newScale > scale * 2f)
        {
            newScale = scale * 2f;
        }
        transform.localScale = new Vector3(newScale, newScale, newScale);

        

        if (timer > 0.6f)
        {
            Color c = sprite.color;
            c.a -= Time.deltaTime * 2f;
            sprite.color = c;

            if (c.a < 0f)
            {
                Destroy(gameObject);
            }
        }
    }
}
