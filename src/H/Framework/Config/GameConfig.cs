using System;
using System.Collections.Generic;
using UnityEngine;

namespace H.Framework.Config
{
    /// <summary>
    /// Per-game settings (Resources "Configs/GameConfig").
    /// </summary>
    public class GameConfig : AbstractConfig
    {
        // Game id; leaderboards and saves are keyed by it.
        public string GameName;
        // The game's own config (ZenBox: DifficultyConfig).
        public AbstractConfig CustomConfig;
        public Sprite ContinueIcon;
        public Color ContinueBackgroundColor = Color.white;
        public GameEconomyConfig EconomyConfig = new GameEconomyConfig();
        public string GameSceneName;
        // Assembly-qualified name of the game's GameSaveData subclass.
        public string SaveType;
        public List<VanityCategory> VanityItems = new List<VanityCategory>();
    }

    [Serializable]
    public class GameEconomyConfig
    {
        public Sprite SoftCurrencyIcon;
        public List<SoftCurrencyShopItem> SoftCurrencyShopItems = new List<SoftCurrencyShopItem>();
    }

    /// <summary>
    /// A soft-currency pack; Id is the store product id.
    /// </summary>
    [Serializable]
    public class SoftCurrencyShopItem
    {
        public string Id;
        public int Amount;
        public string Price;
    }

    /// <summary>
    /// Customization items of one category ("Cubes", "ColorSets").
    /// </summary>
    [Serializable]
    public class VanityCategory
    {
        public string Category;
        public List<string> ItemIds = new List<string>();
    }
}
