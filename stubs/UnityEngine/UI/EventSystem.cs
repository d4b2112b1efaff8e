// Stand-in for Unity's UnityEngine.EventSystems (UIBehaviour, EventSystem): the current event system and its selected GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_Enabled = new List<EventSystem>();
        [NonSerialized] GameObject m_CurrentSelected;

        public static EventSystem current { get { return s_Enabled.Count > 0 ? s_Enabled[0] : null; } }

        public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }

        /// <summary>
        /// This stub only stores the object, unlike Unity, which also sends deselect and select
        /// events.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) { m_CurrentSelected = selected; }

        protected virtual void OnEnable() { s_Enabled.Add(this); }

        protected virtual void OnDisable() { s_Enabled.Remove(this); }
    }
}
