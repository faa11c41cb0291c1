/*
 * Base shop window: every show clears the current pack entries from the scroll content, then lets
 * the subclass fill it again through UpdatePacksList using the prefabs declared here.
 */
using H.Framework.Config;
using H.Framework.Windows;
using H.Common;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

using H.Framework.Windows.UIHelpers;

namespace H.Internal.Windows
{
	public abstract class WindowShop : WindowFromPoint
	{
		[SerializeField] protected ScrollRect packsScroll;
		[SerializeField] protected GameObject topCurrencyPackPrefab;
		[SerializeField] protected GameObject currencyPackPrefab;
		[SerializeField] protected GameObject videoPackPrefab;

		protected abstract void UpdatePacksList();

		protected override void OnShow()
		{
			base.OnShow();

			RemoveOldPacks();
			UpdatePacksList();
		}

		protected void RemoveOldPacks()
		{
			var content = packsScroll.content;
			// Destroy is deferred to the end of the frame, so childCount and the indices stay
			// stable during this loop; the old packs remain in the hierarchy beside the new ones
			// until then.
			for (int i = 0; i < content.childCount; i++)
			{
				Object.Destroy(content.GetChild(i).gameObject);
			}
		}
	}
}
