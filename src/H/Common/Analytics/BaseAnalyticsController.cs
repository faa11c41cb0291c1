using UnityEngine;

namespace H.Common.Analytics
{
    /// <summary>
    /// Persistent listener that logs a game-start event on every gameplay start. Subclasses call
    /// CheckForOtherInstances in Awake; it subscribes in OnEnable (the subclass hides Awake).
    /// </summary>
    public class BaseAnalyticsController : MonoBehaviour
    {
        bool duplicate;

        // Destroys this object when another T exists; otherwise keeps it across scene loads.
        protected void CheckForOtherInstances<T>() where T : BaseAnalyticsController
        {
            foreach (var other in FindObjectsOfType<T>())
            {
                if (other != this && !other.duplicate)
                {
                    duplicate = true;
                    Destroy(gameObject);
                    return;
                }
            }
            transform.SetParent(null);
            DontDestroyOnLoad(gameObject);
        }

        void OnEnable()
        {
            if (!duplicate) HCommon.Game.OnGameplayStart += OnGameplayStart;
        }

        void OnDisable()
        {
            HCommon.Game.OnGameplayStart -= OnGameplayStart;
        }

        protected virtual void OnGameplayStart()
        {
            HCommon.Analytics.LogCustomEvent(new CustomEventData("game_start", AnalyticsConst.VALUE_GAMEPLAY, AnalyticsConst.VALUE_GAMEPLAY,
                HCommon.Config.GetGameConfig().GameName, AnalyticsTarget.HBI | AnalyticsTarget.Firebase | AnalyticsTarget.AppsFlyer));
        }
    }
}
