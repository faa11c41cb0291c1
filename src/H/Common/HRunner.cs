/*
 * A single HRunner object is made on first access to Instance and kept across scene loads. It
 * starts coroutines for the modules, adds an AudioSource only when one is first needed, and calls
 * HCommon.OnQuit when the application quits.
 */
using System;
using System.Collections;
using UnityEngine;

namespace H.Common
{
    /// <summary>
    /// Persistent object that runs the modules' coroutines, holds their AudioSource and saves on quit.
    /// </summary>
    public class HRunner : MonoBehaviour
    {
        static HRunner instance;

        public static HRunner Instance
        {
            get
            {
                // Unity's null check also covers a destroyed runner, so a new one is made in that
                // case.
                if (instance == null)
                {
                    var go = new GameObject("HRunner");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<HRunner>();
                }
                return instance;
            }
        }

        AudioSource audioSource;

        public AudioSource AudioSource
        {
            get
            {
                if (audioSource == null)
                {
                    audioSource = gameObject.AddComponent<AudioSource>();
                }
                return audioSource;
            }
        }

        // Runs the action on the next frame.
        public void NextFrame(Action action)
        {
            StartCoroutine(Later(action));
        }

        static IEnumerator Later(Action action)
        {
            // Yielding null waits one frame before the action runs.
            yield return null;
            action();
        }

        void OnApplicationQuit()
        {
            HCommon.OnQuit();
        }
    }
}
