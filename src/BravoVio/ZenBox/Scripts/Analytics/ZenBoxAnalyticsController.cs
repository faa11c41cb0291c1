/*
 * On gameplay start, records a played game in the ZenBox save before the base handling; without
 * save data, both are skipped.
 */
using H.Common;
using H.Common.Analytics;
using BravoVio.ZenBox.Saves;

namespace BravoVio.ZenBox.Scripts.Analytics
{
	public class ZenBoxAnalyticsController : BaseAnalyticsController
	{
		void Awake() {
			CheckForOtherInstances<ZenBoxAnalyticsController>();
		}

		protected override void OnGameplayStart() {
			var saveData = HCommon.Save.GetGameSave<ZenBoxSaveData>();

			if (saveData == null) {
				return;
			}
			saveData.AddGamesPlayed(true);

			base.OnGameplayStart();
		}

	}
}
