/*
 * Path templates for the settings sections of a player's save, built on
 * PlayerSaveConsts.PLAYER_SAVE_PATH. The templates keep its {0} placeholder, so a caller formats
 * them with one argument before use.
 */
using H.Framework.PlayerSave;
using H.Framework.Utils;

namespace H.Internal.Save
{
    /// <summary>
    /// All consts that describe structure of realtime DB
    /// </summary>
    public static class SettingsSaveConsts
    {
        //CONSTANTS
        //============================================================
        public const string SETTINGS_PATH            = PlayerSaveConsts.PLAYER_SAVE_PATH + "settings/";
        /// <summary>
        /// For example, string.Format(SYSTEM_SETTINGS_PATH, "abc") yields
        /// "playerSaves/abc/settings/systemSettings".
        /// </summary>
        public const string SYSTEM_SETTINGS_PATH     = PlayerSaveConsts.PLAYER_SAVE_PATH + "settings/systemSettings";
        public const string SOCIAL_SETTINGS_PATH     = PlayerSaveConsts.PLAYER_SAVE_PATH + "settings/socialSettings";
        public const string REMINDERS_SETTINGS_PATH  = PlayerSaveConsts.PLAYER_SAVE_PATH + "settings/remindersSettings";
        public const string HUB_TUTORIAL_SETTINGS_PATH  = PlayerSaveConsts.PLAYER_SAVE_PATH + "settings/hubTutorialSettings";
    }
}
