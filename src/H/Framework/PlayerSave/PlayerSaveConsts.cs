/*
 * Holds the key names and path templates for player save data in a realtime database. Each path
 * template uses composite-format placeholders: {0} in every template and {1} in the per-game
 * templates. The caller fills these with string.Format before using the result as a database path.
 */
using BravoVio.ZenBox.Core;
using UnityEngine;

namespace H.Framework.PlayerSave
{
    /// <summary>
    /// All consts that describe structure of realtime DB
    /// </summary>
    public static class PlayerSaveConsts
    {
        //CONSTANTS
        //============================================================
        public const string PROFILE_SAVE      = "playerProfile";
        public const string PLAYER_SAVES      = "playerSaves";
        public const string PLAYER_GAMES_SAVES= "games";
        public const string PLAYER_WALLET     = "wallet";
        public const string STATISTICS        = "statistics";
                
        
        /// <summary>
        /// The trailing slash lets each derived path append a child name directly, e.g.
        /// PLAYER_SAVE_PROFILE_PATH becomes "playerSaves/{0}/playerProfile".
        /// </summary>
        public const string PLAYER_SAVE_PATH = "playerSaves/{0}/";
        public const string PLAYER_SAVE_PROFILE_PATH = PLAYER_SAVE_PATH + PROFILE_SAVE;
        public const string PLAYER_SAVE_WALLET_PATH = PLAYER_SAVE_PATH + PLAYER_WALLET;
        /// <summary>
        /// Needs two format arguments, e.g. string.Format(PLAYER_SAVE_GAME_PATH, "abc", "g1") gives
        /// "playerSaves/abc/games/g1/save".
        /// </summary>
        public const string PLAYER_SAVE_GAME_PATH   = PLAYER_SAVE_PATH + "games/{1}/save";
        public const string PLAYER_SAVE_GAME_WALLET_PATH   = PLAYER_SAVE_PATH + "games/{1}/wallet";
        public const string PLAYER_PROFILE_STATISTICS_PATH   = PLAYER_SAVE_PATH + STATISTICS;
        public const string PLAYER_GAME_STATISTICS_PATH   = PLAYER_SAVE_PATH + "games/{1}/statistics";

    }
}
