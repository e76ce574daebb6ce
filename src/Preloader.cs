/*
 * Runs the loading sequence: Awake picks a texture quality level, keeps this object across scene
 * loads and starts loading the audio scene additively. Update fills the loader bar with the audio
 * scene's progress and then the main menu's, and it starts the menu load once the audio is done.
 * When the menu has loaded, it tweens the octopus upward, hides it later and switches off the
 * background.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using DG.Tweening;

public class Preloader : MonoBehaviour
{

    AsyncOperation gameLoader;
    AsyncOperation audioLoader;
    public UISprite loaderBar;
    bool hasStartedLoadLevel;

    public enum LoadStage
    {
        Audio,
        Game,
        AnimateOut
    }

    float progress;

    LoadStage loadStage;

    public Vector3 targetPosition;

    public GameObject octopus;
    public tk2dSprite bg;

    bool isAsync = true;

    /// <summary>
    /// Example: menu progress 0.5 gives a bar fraction of 0.4 + 0.5 × 0.6 = 0.7, which is 427 of
    /// the 610 bar height.
    /// </summary>
    float audioFraction = 0.4f; // Fraction of the loading bar deticated to AudioScene load progress

    void Awake()
    {
        // Screens 800 pixels tall or less drop the top mip level, so textures load at half
        // resolution.
        if (Screen.height <= 800)
        {
            QualitySettings.masterTextureLimit = 1;
        }
        else
        {
            QualitySettings.masterTextureLimit = 0;
        }
        // Keeps the preloader, its bar and its octopus alive while MainMenu replaces the loaded
        // scenes.
        DontDestroyOnLoad(gameObject);

        RawForTheOceans.hasPreloaded = true;

        LoadAudio();
    }

    void Start()
    {      
    }

    void LoadAudio()
    {
        print ("LoadAudio()");
        loadStage = LoadStage.Audio;
        // Added on top of the current scene, so the preloader scene stays loaded while audio
        // loads.
        audioLoader = Application.LoadLevelAdditiveAsync("AudioScene");
    }

    void LoadGame()
    {
        print ("LoadGame()");
        loadStage = LoadStage.Game;
        gameLoader = Application.LoadLevelAsync("MainMenu");
    }

    void HideOctopus()
    {        
        octopus.SetActive(false);
    }

    void Update()
    {
        if (loadStage == LoadStage.Audio)
        {

            if (audioLoader != null)
            {
                print(audioLoader.progress);
                float audioProgress = audioLoader.progress * audioFraction;

                if (loaderBar != null)
                {
                    loaderBar.height = (int)(audioProgress * 610f);
                }
                
                if (audioLoader.isDone)
                {
                    RawForTheOceans.hasAudioLoaded = true;
                    // The menu load starts only after the audio scene is done, so hasAudioLoaded
                    // is already true when the menu loads.
                    LoadGame();
                }
            }

        }
        else if (loadStage == LoadStage.Game)
        {

            if (gameLoader != null)
            {
                print(gameLoader.progress);
                float gameProgress = audioFraction + (gameLoader.progress * (1f - audioFraction));

                if (loaderBar != null)
                {
                    loaderBar.height = (int)(gameProgress * 610f);
                }

                if (gameLoader.isDone)
                {
                    loadStage = LoadStage.AnimateOut;

                    // Moves the octopus up over 2 seconds; HideOctopus runs half a second after
                    // the tween ends.
                    octopus.transform.DOLocalMoveY(4f, 2f);
                    Invoke("HideOctopus", 2.5f);
                    bg.gameObject.SetActive(false);
                }
            }
        }
        else if (loadStage == LoadStage.AnimateOut)
        {
            

        }
       
    }
}
