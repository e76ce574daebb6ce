/*
 * Keeps one persistent instance across scene loads: the first to wake survives, and any later copy
 * destroys its own GameObject. The static flags record whether preloading and the audio scene have
 * happened.
 */
using UnityEngine;

public class RawForTheOceans : MonoBehaviour 
{

    public static RawForTheOceans instance;

    public bool isMultiPlayer;
    public bool isAlsator;

    public static bool hasAudioLoaded;
    public static bool hasPreloaded;// If we have already gone through Preload scene

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            DontDestroyOnLoad(gameObject);

            instance = this;
        }
    }

}
