/*
 * Identifies each in-game window type. Most members take implicit values, so Settings is 0 and the
 * values run up to CameraFlash at 19.
 */
using UnityEngine;

namespace H.Framework.Windows
{
    /// <summary>
    /// Types of in-game windows
    /// </summary>
    public enum WindowType
    {
        //META
        Settings, 
        Profile, 
        GameList, 
        Leaderboards,
        HardCurrencyShop, 
        Error,
        Avatars, 
        CreatePlayer, 
        Loading, 
        Customization,   
        InGameLeaderboards,
        InGameCurrencyShop,
        Info, 
        FacebookLogin, 
        InGameCurrencyTransfer,
        About, 
        InGamePause, 
        InGameResult,
        AsyncLoader,
        CameraFlash, 
        /// <summary>
        /// MiniHub and Start are pinned to 21 and 22, so no member has value 20.
        /// </summary>
        MiniHub = 21,
        Start = 22
        
    }

}
