/*
 * Forwards Unity's scene-loaded callback as a name-only event and opens the scene named in
 * GameConfig.
 */
using System;
using UnityEngine.SceneManagement;

namespace H.Common
{
    /// <summary>
    /// Loads the game's scene and reports every finished scene load.
    /// </summary>
    public class ScenesModule
    {
        public event Action<string> OnSceneLoaded;

        public ScenesModule()
        {
            // The subscription lasts as long as the module does; HCommon.ResetAll calls Unhook to
            // end it.
            SceneManager.sceneLoaded += SceneLoaded;
        }

        internal void Unhook()
        {
            SceneManager.sceneLoaded -= SceneLoaded;
        }

        void SceneLoaded(Scene scene, LoadSceneMode mode)
        {
            OnSceneLoaded?.Invoke(scene.name);
        }

        public void OpenGameScene()
        {
            SceneManager.LoadScene(HCommon.Config.GetGameConfig().GameSceneName);
        }

        public void LoadStartupScene()
        {
            // The startup scene is the game scene itself.
            OpenGameScene();
        }
    }
}
