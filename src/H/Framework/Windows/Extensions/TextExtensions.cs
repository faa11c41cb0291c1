using H.Framework.Windows.UIHelpers;
using UnityEngine.UI;

namespace H.Framework.Windows.Extensions
{
    public static class TextExtensions
    {
        /// <summary>
        /// Counts the text from its current number to value over time seconds.
        /// </summary>
        public static void AnimateNumericValue(this Text text, long value, float time)
        {
            TextCoroutineAnimation animation = text.GetComponent<TextCoroutineAnimation>();
            if (animation == null || animation.Finished) animation = text.gameObject.AddComponent<TextCoroutineAnimation>();
            animation.Play(text, value, time);
        }
    }
}
