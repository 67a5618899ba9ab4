// Stand-in for DOTween (DG.Tweening): delayed calls run by the player loop, and scale tweens that
// end at once, since nothing renders here.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public static class DOVirtual
    {
        /// <summary>
        /// Runs the callback once, on the first frame after the delay.
        /// </summary>
        public static void DelayedCall(float delay, TweenCallback callback)
        {
            DelayedCalls.Get().calls.Add(new KeyValuePair<decimal, TweenCallback>((decimal)Time.time + (decimal)delay, callback));
        }
    }

    public static class ShortcutExtensions
    {
        public static void DOScale(this Transform target, Vector3 endValue, float duration)
        {
            target.localScale = endValue;
        }
    }

    /// <summary>
    /// The hidden updater object, kept across loads as DOTween's own.
    /// </summary>
    class DelayedCalls : MonoBehaviour
    {
        static DelayedCalls single;
        public List<KeyValuePair<decimal, TweenCallback>> calls = new List<KeyValuePair<decimal, TweenCallback>>();

        public static DelayedCalls Get()
        {
            if (single == null)
            {
                single = new GameObject("[DOTween]").AddComponent<DelayedCalls>();
                DontDestroyOnLoad(single.gameObject);
            }
            return single;
        }

        void Update()
        {
            foreach (KeyValuePair<decimal, TweenCallback> call in calls.ToArray())
            {
                if ((decimal)Time.time >= call.Key)
                {
                    calls.Remove(call);
                    call.Value();
                }
            }
        }
    }
}
