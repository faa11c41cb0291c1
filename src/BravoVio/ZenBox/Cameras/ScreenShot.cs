using UnityEngine;

namespace BravoVio.ZenBox.Cameras
{
	public class ScreenShot : MonoBehaviour
	{
		int index;
		
		void Update()
		{
			if (Input.GetKeyDown(KeyCode.K))
			{
				// A random suffix in 0..99999 names the file, so two captures can share a name and
				// overwrite.
				ScreenCapture.CaptureScreenshot($"Screenshot_{Random.Range(0, 100000)}.png");
				index++;
			}
		}
	}
}
