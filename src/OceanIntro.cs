/*
 * Each frame, fades the bg sprite's alpha toward 1 while isShowBackground is true and toward 0
 * otherwise, at one unit per second, clamped to 0..1.
 */
using UnityEngine;

public class OceanIntro : MonoBehaviour
{
    public UILabel title;
    public UILabel factoid;
    public UISprite badge;
    public UISprite map;
    public UISprite bg;
    public UIButton startButton;
    public UISprite[] oceans;

    public bool isShowBackground;
    public float backgroundAlpha;

	// Update is called once per frame
	void Update () {
        if (isShowBackground)
        {
            if (backgroundAlpha < 1)
            {
                // At 60 fps each frame adds about 0.0167, so a fade from 0 to 1 takes one second.
                backgroundAlpha += Time.deltaTime;
                if (backgroundAlpha > 1)
                {
                    backgroundAlpha = 1;
                }
            }
        }
        else if (backgroundAlpha > 0)
        {
            backgroundAlpha -= Time.deltaTime;
            if (backgroundAlpha < 0)
            {
                backgroundAlpha = 0;
            }
        }
        // Set every frame, even when no fade is running.
        bg.alpha = backgroundAlpha;
	}
}
