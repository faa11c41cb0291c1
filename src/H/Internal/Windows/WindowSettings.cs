/*
 * Settings window actions: opening the support website or the about window, each logged to
 * analytics first, and building a support mail link. Closing through the close button logs which
 * context the settings were closed from.
 */
using System;
using JetBrains.Annotations;
using H.Common;
using H.Common.Analytics;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace H.Internal.Windows
{
	public class WindowSettings : WindowFromPoint
	{
		const string SUPPORT_MAIL_ADDRESS = "support@gamestudio.example";
		const string SUPPORT_WEBSITE = "http://www.gamestudio.example/support/";

		public void OpenSupportContact()
		{
			HCommon.Analytics.LogCustomEvent(new CustomEventData("contact_support_clicked", AnalyticsConst.VALUE_MENU, AnalyticsConst.VALUE_OPTIONS, AnalyticsTarget.HBI | AnalyticsTarget.Firebase | AnalyticsTarget.AppsFlyer));
			Application.OpenURL(SUPPORT_WEBSITE);
		}

		void SendMailToSupport()
		{
			// Subject and body are escaped so they can go into a mailto query string.
			string mailSubject = CreateEscapeURL("Help");
			string emailContent = CreateEscapeURL("Put your content here:\n\n");

			Application.OpenURL($"mailto:{SUPPORT_MAIL_ADDRESS}?subject={mailSubject}&body={emailContent}");
		}

		string CreateEscapeURL(string content)
		{
			return WWW.EscapeURL(content).Replace("+","%20");
		}

		public void OpenAbout()
		{
			HCommon.Analytics.LogCustomEvent(new CustomEventData("about_clicked", AnalyticsConst.VALUE_MENU, AnalyticsConst.VALUE_OPTIONS, AnalyticsTarget.HBI | AnalyticsTarget.Firebase | AnalyticsTarget.AppsFlyer));
			HInternal.Windows.OpenAbout();
		}

		protected override void OnCloseButtonClicked()
		{
			LogSettingsCloseEvent();
		}

		static void LogSettingsCloseEvent()
		{
			string currentScene = AnalyticsConst.VALUE_MENU;
			// Pause is checked before the result window, so it takes priority when both are open;
			// if neither is open, the menu is reported.
			if (HInternal.Windows.GetWindow<WindowPause>() != null)
			{
				currentScene = AnalyticsConst.VALUE_PAUSE;
			}
			else if (HInternal.Windows.GetWindow<WindowResult>() != null)
			{
				currentScene = AnalyticsConst.VALUE_GAME_END;
			}

			HCommon.Analytics.LogCustomEvent(new CustomEventData("options_closed", AnalyticsConst.VALUE_MENU, currentScene, AnalyticsTarget.HBI | AnalyticsTarget.Firebase | AnalyticsTarget.AppsFlyer));
		}
	}
}
