/*
 * Lists the kinds of sound events the game distinguishes.
 */
using UnityEngine;

namespace BravoVio.ZenBox.Core
{
    public enum SoundType
    {
        Kill,
        Jump,
        Collect,
        GameStart,
        TutorialTap,
        PlayerTap,
    }
}
