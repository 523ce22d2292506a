/*
 * Holds the transition settings for an accordion group. Its object must also carry a vertical
 * layout group, a content size fitter and a toggle group, and Unity adds these automatically when
 * the component is added.
 */
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

namespace UnityEngine.UI.Extensions
{
    [AddComponentMenu("UI/Extensions/Accordion/Accordion Group")]
    [RequireComponent(typeof(VerticalLayoutGroup))]
    [RequireComponent(typeof(ContentSizeFitter))]
    [RequireComponent(typeof(ToggleGroup))]
    public class Accordion : MonoBehaviour
    {
        [SerializeField()]
        Transition m_Transition = Transition.Instant;
        public Transition transition { get { return m_Transition; } set { m_Transition = value; } }

        [SerializeField()]
        float m_TransitionDuration = 0.3f;
        public float transitionDuration { get { return m_TransitionDuration; } set { m_TransitionDuration = value; } }

        /// <summary>
        /// Instant is the serialized default, and the duration defaults to 0.3 seconds.
        /// </summary>
        public enum Transition
        {
            Instant,
            Tween,
        }
    }
}
