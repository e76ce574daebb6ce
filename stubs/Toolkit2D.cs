// Stand-in for 2D Toolkit's sprite and sprite animator, written from this project's calls;
// sprites are blank, and the animator only keeps its paused state.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;
    public string spriteName = "";

    public bool SetSprite(string name)
    {
        spriteName = name;
        return true;
    }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public bool Paused { get; private set; }
    public void Pause() => Paused = true;
    public void Resume() => Paused = false;
}
