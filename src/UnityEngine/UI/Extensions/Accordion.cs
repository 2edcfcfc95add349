/*
 * Settings component for an accordion group: stores a transition mode (instant or tweened) and its
 * duration, 0.3 s by default. The listed layout, fitter and toggle group components are added with
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions
{
    [AddComponentMenu("UI/Extensions/Accordion/Accordion Group")]
    [RequireComponent(typeof(VerticalLayoutGroup), typeof(ContentSizeFitter), typeof(ToggleGroup))]
    public class Accordion : MonoBehaviour
    {
        public enum Transition
        {
            Instant,
            Tween
        }

        [SerializeField]
        private Transition m_Transition;
        public Transition transition { get { return m_Transition; } set { m_Transition = value; } }

        [SerializeField]
        private float m_TransitionDuration = 0.3f;
        public float transitionDuration { get { return m_TransitionDuration; } set { m_TransitionDuration = value; } }
    }
}
