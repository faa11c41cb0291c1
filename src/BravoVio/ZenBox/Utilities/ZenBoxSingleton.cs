/*
 * Finds a scene instance of component type T on first access and caches it in a static field, so
 * later accesses skip the search.
 */
using UnityEngine;

namespace BravoVio.ZenBox.Utilities
{
    public class ZenBoxSingleton<T> : MonoBehaviour where T : Component
    {
        private static T mInstance;

        public static T Instance
        {
            get
            {
                if(mInstance != null)
                {
                    return mInstance;
                }

                var instances = FindObjectsOfType<T>();

                if(instances.Length == 0)
                {
                    return null;
                }

                if(instances.Length == 1)
                {
                    mInstance = instances[0];
                    return mInstance;
                }

                // With several matches the first is returned but not cached, so each later access
                // searches and logs again.
                var firstInstance = instances[0];
                Debug.LogError("More than 1 instance of singleton class: " + firstInstance.GetComponent<T>().GetType());
                return firstInstance;
            }
        }
    }
}
