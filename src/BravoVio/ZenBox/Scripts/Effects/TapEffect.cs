/*
 * A pooled tap marker. Each Refresh restarts it at zero scale and full opacity, grows it to five
 * times its size while its image fades over one second, then despawns it through
 * GameMaster.TapMarker.
 */
using DG.Tweening;
using BravoVio.ZenBox.Core;
using BravoVio.ZenBox.Prefabs;
using UnityEngine;
using UnityEngine.UI;

namespace BravoVio.ZenBox.Scripts.Effects
{
    public class TapEffect : MonoBehaviour, IPoolObject
    {
        [SerializeField] private Image wave;

        public void Refresh()
        {
            transform.localScale = Vector3.zero;
            // Sets alpha back to one while leaving RGB unchanged, undoing the previous fade before
            // the wave is reused.
            wave.color = new Color(wave.color.r, wave.color.g, wave.color.b, 1f);
            
            var sequence = DOTween.Sequence();
            sequence.Append(transform.DOScale(Vector3.one * 5, 1f).SetEase(Ease.OutBack));
            sequence.Join(wave.DOFade(0, 1f).SetEase(Ease.Flash, 3f, 1f));
            sequence.OnComplete(Hide);
            // SetUpdate(true) runs the sequence on unscaled time, so the marker still animates and
            // despawns while Time.timeScale is zero.
            sequence.SetUpdate(true);
        }

        private void Hide()
        {
            GameMaster.TapMarker.Despawn(gameObject);
        }
    }
}
