using UnityEngine;

namespace H.Framework.Config
{
    /// <summary>
    /// Config assets through Resources: "Configs/GameConfig" and "Configs/<type name>".
    /// </summary>
    public class ConfigModule
    {
        public GameConfig GetGameConfig()
        {
            return GetConfig<GameConfig>();
        }

        public T GetConfig<T>() where T : AbstractConfig
        {
            return Resources.Load<T>("Configs/" + typeof(T).Name);
        }
    }
}
