/*
 * Abstract save-data asset contract: merging with another save, reporting whether it is local, and
 * saving locally.
 */
using System;
using UnityEngine;

namespace H.Common
{
    [Serializable]
    public abstract class AbstractSaveData : ScriptableObject
    {

        protected bool isLocal;

        public abstract void MergeSave(AbstractSaveData mergeWith);

        public abstract bool IsLocal { get; }

        public abstract void SaveLocally();
        
    }
}
