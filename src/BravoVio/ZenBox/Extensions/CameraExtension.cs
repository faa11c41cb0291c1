/*
 * Returns the world-space box an orthographic camera sees. It is centred on the camera's position
 * and has zero depth.
 */
using UnityEngine;

namespace BravoVio.ZenBox.Extensions
{
    public static class CameraExtension
    {
        public static Bounds OrthographicBounds(this Camera camera)
        {
            var screenAspect = camera.aspect;
            // orthographicSize is half the view height, so size 5 with aspect 1.6 gives a box 16
            // wide and 10 high.
            var cameraHeight = camera.orthographicSize * 2;
            var bounds = new Bounds(
                camera.transform.position,
                new Vector3(cameraHeight * screenAspect, cameraHeight, 0));
            return bounds;
        }
    }
}
