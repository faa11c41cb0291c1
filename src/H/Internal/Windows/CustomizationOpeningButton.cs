/*
 * Opens the customization window with the locally stored game save when its public handler is
 * called.
 */
using H.Common;
using JetBrains.Annotations;
using UnityEngine;

namespace H.Internal.Windows
{
	public class CustomizationOpeningButton : MonoBehaviour
	{
		[UsedImplicitly]
		public void OpenCustomization()
		{
			GameSaveData gameSave = HCommon.Save.GetLocalGameSave<Common.GameSaveData>();
			HCommon.Windows.OpenCustomization(gameSave);
		}
	}
}
