using H.Framework.Config;

namespace H.Framework.Interstitial
{
    /// <summary>
    /// Continue and currency-ad tuning (Resources "Configs/InterstitialConfig").
    /// </summary>
    public class InterstitialConfig : AbstractConfig
    {
        // Seconds the continue button counts down.
        public float ContinueButtonVisibleTime = 5f;
        // Share (0..1) of the countdown before the result's bottom buttons show.
        public float PercentOfContinueTimeBeforeBottomButtonsShow = 0.4f;
        // Soft currency a currency ad grants.
        public int CurrencyAdValue = 10;
    }
}
