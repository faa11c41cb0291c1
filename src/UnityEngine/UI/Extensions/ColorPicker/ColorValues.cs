/*
 * Names the colour channels and HSV components a picker can edit.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions.ColorPicker
{
    public enum ColorValues
    {
        R,
        G,
        B,
        A,
        Hue,
        Saturation,
        Value
    }
}
