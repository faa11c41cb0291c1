/*
 * Internal contract for paging, lerp toggling and current-page queries in scroll snaps.
 */
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    internal interface IScrollSnap
    {
        void ChangePage(int page);
        void SetLerp(bool value);
        int CurrentPage();
        void StartScreenChange();
    }
}
