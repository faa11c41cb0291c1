/*
 * Contract for window animations whose Show and Hide each return a float.
 */
using DG.Tweening;
using UnityEngine;

namespace H.Framework.Windows
{
    public interface IWindowAnimation
    {
        float Show();
        float Hide();
    }
}
