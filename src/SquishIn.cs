/*
 * Plays the squish wobble that fades to a plain scale of 1: bias falls from 1 to 0 over about 1.33
 * seconds and weights the wobble against the identity scale. OnEnable restarts the effect.
 */
using UnityEngine;

public class SquishIn : MonoBehaviour {

    float timer;

    public float speed = 10f;

    public float squash = 0.1f;

    public float bias = 1f;

	// Update is called once per frame
	void Update () 
    {
        timer += Time.deltaTime;

        bias -= Time.deltaTime*0.75f;
        if (bias < 0f)
        {
            bias = 0f;
        }


        float xS = 1f - squash + Mathf.Sin(timer * speed) * squash;
        float yS = 1f - squash + Mathf.Cos(timer * speed) * squash;


        // Example: with bias 0.5 and xS 0.9, x becomes 0.45 + 0.5 = 0.95; once bias reaches 0, the
        // scale stays at 1, 1, 1.
        Vector3 normal = new Vector3(xS, yS, 1f) * bias;

        Vector3 nothin = new Vector3(1f, 1f, 1f) * (1f - bias);

        transform.localScale = normal + nothin;
	}

    void OnEnable()
    {
        timer = 0f;
        bias = 1f;
    }
}
