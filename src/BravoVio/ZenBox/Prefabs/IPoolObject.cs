using UnityEngine;

namespace BravoVio.ZenBox.Prefabs
{
    /// <summary>
    /// Interface that allows object from being pooled
    /// </summary>
    public interface IPoolObject
    {
        /// <summary>
        /// This is the only member an object must implement to be pooled.
        /// </summary>
        void Refresh();
    }
}
