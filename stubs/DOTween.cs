// Stand-in for DOTween's one call here, Transform.DOLocalMoveY: a component on the object moves
// its local y to the end value over the duration.
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener : MonoBehaviour
    {
        internal float from, to, duration, elapsed;

        void Update()
        {
            elapsed += Time.deltaTime;
            Vector3 p = transform.localPosition;
            transform.localPosition = new Vector3(p.x, Mathf.Lerp(from, to, elapsed / duration), p.z);
            if (elapsed >= duration) Destroy(this);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            Tweener tween = target.gameObject.AddComponent<Tweener>();
            tween.from = target.localPosition.y;
            tween.to = endValue;
            tween.duration = duration;
            return tween;
        }
    }
}
