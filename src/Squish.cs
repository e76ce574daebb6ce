/*
 * Wobbles the local scale with x on sine and y on cosine, a quarter cycle apart; each axis ranges
 * from 1 - 2 × squash to 1, so 0.8 to 1 for the default, with a period of 2π / speed.
 */
using UnityEngine;

public class Squish : MonoBehaviour {

    float timer;

    public float speed = 10f;

    public float squash = 0.1f;

	// Update is called once per frame
	void Update () {
        timer += Time.deltaTime;

        float xS = 1f - squash + Mathf.Sin(timer*speed) * squash;
        float yS = 1f - squash + Mathf.Cos(timer*speed) * squash;

        transform.localScale = new Vector3(xS, yS, 1f);
	}
}
