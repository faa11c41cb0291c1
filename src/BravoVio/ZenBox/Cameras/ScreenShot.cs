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
				// The capture time and the session's count name the file, so no two captures share a
				// name and overwrite.
				ScreenCapture.CaptureScreenshot($"Screenshot_{System.DateTime.Now:yyyyMMddHHmmss}{index:D3}.png");
				index++;
			}
		}
	}
}
