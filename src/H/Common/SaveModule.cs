/*
 * Builds the save lazily: the first read of Current runs Load, which creates an instance of the
 * configured type, fills it from the PlayerPrefs JSON and, unless IsLocal, merges the cloud copy
 * into it. SaveGame replaces the held instance and writes it. JSON keys are
 * "DeclaringClass.field", so a value reloads only while its class and field names stay the same.
 * Both getters return the same instance; asking for a type it is not gives null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using H.Framework;
using H.Framework.PlayerSave;
using Services;
using UnityEngine;
using Object = UnityEngine.Object;

namespace H.Common
{
    /// <summary>
    /// Holds the game's save (an instance of GameConfig.SaveType), stored as JSON of all its fields in
    /// PlayerPrefs and, when not IsLocal, in the cloud save of the signed-in user (merged in on load).
    /// </summary>
    public class SaveModule
    {
        /// <summary>
        /// System.Text.Json skips fields by default; this option makes fields inside nested values
        /// serialize too.
        /// </summary>
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        AbstractSaveData save;

        static string GameName => HCommon.Config.GetGameConfig().GameName;
        static string LocalKey => "GameSave." + GameName;
        static string CloudPath => string.Format(PlayerSaveConsts.PLAYER_SAVE_GAME_PATH, HFramework.Auth.CurrentUser.UId, GameName);

        AbstractSaveData Current
        {
            get
            {
                // Only the first access loads; later ones reuse the held instance until SaveGame
                // replaces it.
                if (save == null) Load();
                return save;
            }
        }

        public T GetGameSave<T>() where T : AbstractSaveData
        {
            return Current as T;
        }

        public T GetLocalGameSave<T>() where T : AbstractSaveData
        {
            return Current as T;
        }

        // Makes the given save the current one and writes it at once (whatever saveNow says) locally and,
        // unless IsLocal, to the cloud.
        public void SaveGame<T>(T gameSave, bool saveNow) where T : AbstractSaveData
        {
            save = gameSave;
            WriteLocal(save);
            if (!save.IsLocal) CloudSave.Save(CloudPath, ToJson(save));
        }

        internal void SaveCurrent()
        {
            // Does nothing before anything has loaded or saved, so no default save is written.
            if (save != null) SaveGame(save, true);
        }

        internal void WriteLocal(AbstractSaveData data)
        {
            PlayerPrefs.SetString(LocalKey, ToJson(data));
            // Flushes to disk at once rather than at application exit.
            PlayerPrefs.Save();
        }

        void Load()
        {
            Type type = Type.GetType(HCommon.Config.GetGameConfig().SaveType);
            // Without a local key the new instance keeps its field initializers.
            save = Create(type, PlayerPrefs.HasKey(LocalKey) ? PlayerPrefs.GetString(LocalKey) : null);
            // IsLocal is read from the locally loaded instance; MergeSave decides what the cloud
            // copy changes (GameSaveData takes only a higher best score).
            if (!save.IsLocal)
            {
                string cloud = CloudSave.Load(CloudPath);
                if (cloud != null) save.MergeSave(Create(type, cloud));
            }
        }

        static AbstractSaveData Create(Type type, string json)
        {
            var data = (AbstractSaveData)ScriptableObject.CreateInstance(type);
            if (json != null) FromJson(data, json);
            return data;
        }

        // Instance fields of the whole type chain below the engine's classes, except readonly fields
        // and engine-object references.
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            // Stops at the engine's assembly, so ScriptableObject and Object internals are never
            // stored.
            for (; type != null && type.Assembly != typeof(Object).Assembly; type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !typeof(Object).IsAssignableFrom(f.FieldType)) yield return f;
                }
            }
        }

        static string ToJson(AbstractSaveData data)
        {
            // For example, bestScore declared in GameSaveData is stored as
            // "GameSaveData.bestScore", so equal field names in different classes of the chain do
            // not collide.
            var values = Fields(data.GetType()).ToDictionary(f => f.DeclaringType.Name + "." + f.Name,
                f => JsonSerializer.SerializeToElement(f.GetValue(data), f.FieldType, Options));
            return JsonSerializer.Serialize(values);
        }

        static void FromJson(AbstractSaveData data, string json)
        {
            var values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(json);
            foreach (var f in Fields(data.GetType()))
            {
                JsonElement value;
                // A key missing from the JSON leaves that field as it was, so fields added later
                // keep their defaults.
                if (values.TryGetValue(f.DeclaringType.Name + "." + f.Name, out value))
                {
                    f.SetValue(data, value.Deserialize(f.FieldType, Options));
                }
            }
        }
    }
}
