/*
 * Keeps the first Persist alive across scene loads; any later copy destroys its own GameObject in
 * Awake.
 */
using UnityEngine;

public class Persist : MonoBehaviour
{
    public static Persist instance = null;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
    }
}
