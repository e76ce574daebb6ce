/*
 * Groups three labels, two sprites and one button; defines no behaviour.
 */
using UnityEngine;
using DG.Tweening;

public class TutorialQuote : MonoBehaviour
{
    public UILabel quote;
    public UILabel name;
    public UILabel who;
    public UISprite map;
    public UIButton startButton;
    public UISprite bg;
}
