/*
 * Gives each subclass a static Instance found by scene search and cached; when none exists or the
 * cached one was destroyed, the next read searches again and may return null.
 */
using UnityEngine;

namespace Orbital
{
    public class SingletonBehaviour<T> : MonoBehaviour where T : SingletonBehaviour<T>
    {
        private static T _instance;
        public static T Instance
        {
            get
            {
                if (_instance == null)
                    _instance = FindObjectOfType<T>();
                return _instance;
            }
        }
    }
}
