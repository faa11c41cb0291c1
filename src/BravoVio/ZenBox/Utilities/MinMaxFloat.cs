/*
 * A float range whose random value can be any number from min to max.
 */
using System;
using UnityEngine;

namespace BravoVio.ZenBox.Utilities
{
    [Serializable]
    public class MinMaxFloat : MinMaxRange<float>
    {
        public MinMaxFloat(float min, float max) : base(min, max){}

        public override float GetRandomValue()
        {
            // Unity's float Random.Range includes both ends.
            return UnityEngine.Random.Range(min, max);
        }
    }
}
