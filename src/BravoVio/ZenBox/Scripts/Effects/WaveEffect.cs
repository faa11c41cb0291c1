/*
 * The pool object type that LevelGenerator spawns for its wave. Refresh is empty, so reuse leaves
 * the object's state as it was.
 */
using DG.Tweening;
using BravoVio.ZenBox.Configs;
using BravoVio.ZenBox.Core;
using BravoVio.ZenBox.Gameplay;
using BravoVio.ZenBox.Prefabs;
using UnityEngine;

namespace BravoVio.ZenBox.Scripts.Effects
{
    public class WaveEffect : MonoBehaviour, IPoolObject
    {
        public void Refresh()
        {
        }
    }
}
