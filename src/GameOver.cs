/*
 * Holds public references, assignable in the Unity inspector, to a game-over screen's labels,
 * badge sprites, container and buttons, with no behavior.
 */
using UnityEngine;

public class GameOver: MonoBehaviour {

    public UILabel scoreDisplay;

    public UILabel message;

    public UILabel title;

    public UISprite[] badges;

    public GameObject badgeContainer;

    public UIButton shareButton;

    public UIButton replayButton;

    public UIButton mainMenuButton;
}
