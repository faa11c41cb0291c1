/*
 * While enabled, spawns a pooled TapEffect from the first prefab at each tap position reported by
 * the input controller.
 */
using BravoVio.ZenBox.Core;
using BravoVio.ZenBox.Prefabs;
using BravoVio.ZenBox.Scripts.Effects;
using UnityEngine;

namespace BravoVio.ZenBox.Scripts.Player
{
    public class TapMarker : PrefabsController
    {
        private void OnEnable()
        {
            InputController.Instance.OnTap += ShowTapMarker;
        }

        private void OnDisable()
        {
            InputController.Instance.OnTap -= ShowTapMarker;
        }

        public void ShowTapMarker(Vector3 position)
        {
            // With an empty prefab list, taps show nothing.
            if (prefabs.Count <= 0)
            {
                return;
            }
            TapEffect tapEffect = Spawn<TapEffect>(prefabs[0]);
            tapEffect.transform.position = position;
        }
    }
}
