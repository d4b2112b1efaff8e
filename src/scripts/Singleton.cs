using UnityEngine;

namespace SolriVia
{
    
    /// <summary>
    /// Be aware this will not prevent a non singleton constructor
    ///   such as `T myT = new T();`
    /// To prevent that, add `protected T () {}` to your singleton class.
    /// 
    /// As a note, this is made as MonoBehaviour because we need Coroutines.
    /// </summary>
    public abstract class Singleton<T> : MonoBehaviour where T : Component
    {
        private static T _instance;
        public static T instance
        {
            get
            {
                // ReferenceEquals bypasses Unity's null overload, so a destroyed instance would
                // still be returned. OnDestroy clears the reference to prevent that.
                if (ReferenceEquals(_instance, null))
                {
                    _instance = FindObjectOfType<T>();
                    if (ReferenceEquals(_instance, null))
                    {
                        // With none in the scene, a new GameObject named "[Singleton]" plus the
                        // type name is created.
                        var go = new GameObject($"[Singleton]{typeof(T).Name}");
                        _instance = go.AddComponent<T>();
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Overrides must call base, or the stale instance stays cached.
        /// </summary>
        protected virtual void OnDestroy()
        {
            _instance = null;
        }
    }
}
