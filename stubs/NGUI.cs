// Stand-in for NGUI, the UI plug-in: widgets (labels, sprites), buttons with their click
// handlers, tweens that move their value over time, the scroll view and AddChild. Written for
// this project from its scripts' calls; there is no drawing.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();
    readonly Callback callback;
    public EventDelegate(Callback callback) { this.callback = callback; }
    public static void Add(List<EventDelegate> list, Callback callback) => list.Add(new EventDelegate(callback));
    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray()) d.callback();
    }
}

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public float alpha { get => color.a; set => color.a = value; }

    // Blank art has no pixel size to snap to.
    public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
    public Color defaultColor = Color.white;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public string normalSprite
    {
        get => GetComponent<UISprite>()?.spriteName;
        set { UISprite sprite = GetComponent<UISprite>(); if (sprite != null) sprite.spriteName = value; }
    }

    // A click reaches the handlers only while the button is enabled.
    void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}

public abstract class UITweener : MonoBehaviour
{
    public float duration = 0.5f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float factor;
    int direction = 1;
    bool playing;

    public void ResetToBeginning()
    {
        factor = direction > 0 ? 0f : 1f;
        Apply(factor);
    }
    public void PlayForward() { direction = 1; playing = true; }
    public void PlayReverse() { direction = -1; playing = true; }

    void Update()
    {
        if (!playing) return;
        factor = Mathf.Clamp01(factor + direction * Time.deltaTime / duration);
        Apply(factor);
        if (factor == (direction > 0 ? 1f : 0f))
        {
            playing = false;
            EventDelegate.Execute(onFinished);
        }
    }

    protected abstract void Apply(float f);
}

public class TweenAlpha : UITweener
{
    public float from, to = 1f;
    protected override void Apply(float f)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.alpha = Mathf.Lerp(from, to, f);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Apply(float f) => transform.localPosition = Vector3.Lerp(from, to, f);
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Apply(float f) => transform.localScale = Vector3.Lerp(from, to, f);
}

public class UIScrollView : MonoBehaviour
{
    // Scrolls back to the top of the list.
    public void ResetPosition() => transform.localPosition = Vector3.zero;
}

public class UICamera : MonoBehaviour { }

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject child = Object.Instantiate(prefab);
        child.transform.parent = parent.transform;
        child.transform.localPosition = Vector3.zero;
        child.transform.localScale = Vector3.one;
        return child;
    }
}
