using UnityEngine;

namespace H.Framework.Config
{
    /// <summary>
    /// Base of config assets, loaded from Resources "Configs/<type name>".
    /// </summary>
    public class AbstractConfig : ScriptableObject
    {
    }
}
