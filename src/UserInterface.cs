/*
 * Drives the in-game HUD each frame. It eases the shown player score toward the real score, shows
 * the best score, and turns life icons on to match the player's lives. The ghost opponent's score
 * and lives are mirrored the same way when multiplayer has a ghost or isAlsator is set, but only
 * during the Game tutorial stage. Awake registers the static instance and, if a MenuSystem exists,
 * adopts its camera.
 */
using UnityEngine;

public class UserInterface : MonoBehaviour
{
    public UILabel scoreLabel;
    public UILabel ghostScoreLabel;
    public UILabel bestScoreLabel;

    public PlayerOctopus player;
    public GhostOctopus ghost;

    public UISprite [] lifeIcons;
    public UISprite[] ghostLifeIcons;

    public UISprite bottleIcon;
    public UISprite ghostBottleIcon;

    public static UserInterface instance;
    public Camera uiCamera;

    public float displayScore;
    public float ghostDisplayScore;

    public UISprite leftButton;
    public UISprite rightButton;

    void Awake()
    {
        instance = this;
                
        // When a menu system exists, this scene's own UI camera is destroyed and the menu camera
        // is used in its place.
        if ( MenuSystem.instance != null )
        {
            Destroy(uiCamera.gameObject);
            uiCamera = MenuSystem.instance.menuCamera;
        }
    }

    public void RestartGame()
    {
    }

    public void HideGhost()
    {
        // This only deactivates the ghost elements; Update turns the label and life icons back on
        // while its ghost condition holds.
        ghostScoreLabel.gameObject.SetActive(false);
        foreach ( UISprite lifeIcon in ghostLifeIcons)
        {
            lifeIcon.gameObject.SetActive(false);
        }
    }


    void Update()
    {
        // Mathf.Lerp clamps t to 1, and each frame closes deltaTime*10 of the gap. At 60 fps that
        // is about 17%, so a jump from 0 to 100 shows 17, then 31.
        displayScore = Mathf.Lerp(displayScore, player.score, Time.deltaTime * 10.0f);
        scoreLabel.text = Mathf.Round(displayScore).ToString();
        bestScoreLabel.text = player.bestScore.ToString();

        // In tutorial mode, life icons keep whatever state they already have.
        if (!Game.instance.isTutorial)
        {
            for (int i = 0; i < 3; i++)
            {
                // Icon i shows when i is below lives, so with 2 lives icons 0 and 1 show and icon
                // 2 hides. lifeIcons needs at least three entries.
                if ( i <= player.lives - 1)
                {
                    lifeIcons[i].gameObject.SetActive(true);
                }
                else
                {
                    lifeIcons[i].gameObject.SetActive(false);
                }
            }
        }

        if ( (RawForTheOceans.instance.isMultiPlayer && PlayFabManager.instance.hasGhost ) || RawForTheOceans.instance.isAlsator)
        {
            if (MenuSystem.instance.tutorialStage == MenuSystem.TutorialStage.Game)
            {
                ghostDisplayScore = Mathf.Lerp(ghostDisplayScore, ghost.score, Time.deltaTime * 10.0f);
                ghostScoreLabel.text = Mathf.Round(ghostDisplayScore).ToString();
                ghostScoreLabel.gameObject.SetActive(true);

                for (int i = 0; i < 3; i++)
                {
                    if (i <= ghost.lives - 1)
                    {
                        ghostLifeIcons[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        ghostLifeIcons[i].gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
