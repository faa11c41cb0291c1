/*
 * Base class for object pooling. Spawn reuses an instance queued under the prefab name plus
 * "(Clone)", or instantiates one under this transform. It then activates it, refreshes any
 * IPoolObject on it, and returns its component T. Despawn queues an object under its current name,
 * so an instance only comes back from the pool while it keeps the clone name Unity gave it.
 */
using System.Collections.Generic;
using BravoVio.ZenBox.Extensions;
using UnityEngine;

namespace BravoVio.ZenBox.Prefabs
{
    public abstract class PrefabsController : MonoBehaviour
    {
        [SerializeField]
        protected List<GameObject> prefabs;

        protected Dictionary<string, Queue<GameObject>> despawnedObjects = new Dictionary<string, Queue<GameObject>>();

        private const string PREFABS_NAME_PATTERN = "{0}(Clone)";

        //Returns new instance from pool or creates new one from prefab
        protected T Spawn<T> (GameObject prefab) where T : Object
        {
            GameObject spawnedObject;
            string prefabKey = GetPrefabKey(prefab);

            // Queues are created lazily by Despawn, so the key may not exist yet.
            if (despawnedObjects.ContainsKey(prefabKey) && despawnedObjects[prefabKey].Count > 0)
            {
                spawnedObject = despawnedObjects[prefabKey].Dequeue();
            }
            else 
            {                           
                spawnedObject = Object.Instantiate(prefab, transform);
            }
            spawnedObject.Activate();

            IPoolObject poolObject = spawnedObject.GetComponent<IPoolObject>();
            if (poolObject != null)
            {
                poolObject.Refresh();
            }

            T objectType = spawnedObject.GetComponent<T>();
            // If T is missing, it logs an error and returns null, but the object stays active and
            // out of the pool.
            if (objectType == null)
            {
                Debug.LogError("Can't find component in target object!");
                return null;
            }
        
            return objectType;
        }

        //Disables and push object to right queue
        public void Despawn(GameObject despawnedObject)
        {
            string despawnedName = despawnedObject.name;

            if (!despawnedObjects.ContainsKey(despawnedName))
            {
                despawnedObjects.Add(despawnedName, new Queue<GameObject>());
            }

            despawnedObjects[despawnedName].Enqueue(despawnedObject);
            despawnedObject.Deactivate();
        }

        private string GetPrefabKey(GameObject prefab)
        {
            return string.Format(PREFABS_NAME_PATTERN, prefab.name);
        }
    }
}
