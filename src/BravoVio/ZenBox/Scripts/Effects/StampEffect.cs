/*
 * A pool object whose Refresh does nothing, so reusing it resets no state.
 */
using BravoVio.ZenBox.Prefabs;
using UnityEngine;
using UnityEngine.UI;

namespace BravoVio.ZenBox.Scripts.Effects
{
    public class StampEffect : MonoBehaviour, IPoolObject
    {
        public void Refresh()
        {
        }
    }
}
