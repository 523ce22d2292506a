// Stand-in for DOTween's DOTween class: creates sequences and runs every playing tween once per engine frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> playing = new List<Tween>();
        private static DOTweenDriver driver;

        public static Sequence Sequence()
        {
            Sequence sequence = new Sequence();
            Play(sequence);
            return sequence;
        }

        // Tweens play from the next frame on (DOTween's autoplay).
        internal static void Play(Tween tween)
        {
            if (driver == null)
            {
                // No driver yet, or the old one went with the objects (host reset): tweens of the old world end with it.
                playing.Clear();
                GameObject host = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(host);
                driver = host.AddComponent<DOTweenDriver>();
            }
            playing.Add(tween);
        }

        internal static void Update(float deltaTime)
        {
            // Tweens started by callbacks during this step join from the next frame.
            Tween[] current = playing.ToArray();
            foreach (Tween tween in current)
            {
                if (tween.nested || tween.Step(deltaTime))
                {
                    playing.Remove(tween);
                }
            }
        }
    }

    internal class DOTweenDriver : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}
