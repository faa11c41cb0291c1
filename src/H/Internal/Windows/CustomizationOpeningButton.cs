using JetBrains.Annotations;
using UnityEngine;

namespace H.Internal.Windows
{
	public class CustomizationOpeningButton : MonoBehaviour
	{
		[UsedImplicitly]
		public void OpenCustomization()
		{
			// Passes the local save to the customization window.
			Common.GameSaveData gameSave = Common.HCommon.Save.GetLocalGameSave<Common.GameSaveData>();
			Common.HCommon.Windows.OpenCustomization(gameSave);
		}
	}
}
