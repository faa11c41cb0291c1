/*
 * Returns the parent object to the environment generator once this renderer is seen by no camera.
 */
using BravoVio.ZenBox.Core;
using UnityEngine;

namespace BravoVio.ZenBox.Platforms
{
    public class HidePlatform : MonoBehaviour
    {
        private void OnBecameInvisible()
        {
            GameMaster.EnvironmentGenerator.Despawn(transform.parent.gameObject);
        }
    }
}
