using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace H.Framework.Windows.UIHelpers
{
    /// <summary>
    /// Counts a Text's number up or down to a value over a time (unscaled), then removes itself.
    /// A new Play replaces the running count.
    /// </summary>
    public class TextCoroutineAnimation : MonoBehaviour
    {
        Text text;
        long target;
        int run;

        /// <summary>
        /// True once the count ended and the component is being removed.
        /// </summary>
        public bool Finished { get; private set; }

        public void Play(Text text, long value, float time)
        {
            this.text = text;
            target = value;
            long from;
            long.TryParse(text.text, out from);
            StartCoroutine(Count(++run, from, time));
        }

        IEnumerator Count(int id, long from, float time)
        {
            float elapsed = 0f;
            while (elapsed < time)
            {
                if (id != run) yield break;
                text.text = (from + (long)((target - from) * (elapsed / time))).ToString();
                yield return null;
                elapsed += Time.unscaledDeltaTime;
            }
            if (id == run) Finish();
        }

        void OnDisable()
        {
            // A deactivated text stops the count: it jumps to the value.
            Finish();
        }

        void Finish()
        {
            if (Finished) return;
            Finished = true;
            run++;
            if (text != null) text.text = target.ToString();
            Destroy(this);
        }
    }
}
