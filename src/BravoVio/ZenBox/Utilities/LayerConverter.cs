/*
 * Maps each LayerType to its Unity layer index by looking up the configured layer name. It builds
 * the lookup on the first GetLayerId call and then reuses it.
 */
using System.Collections.Generic;
using BravoVio.ZenBox.Enums;
using UnityEngine;

namespace BravoVio.ZenBox.Utilities
{
    public static class LayerConverter
    {
        private static readonly Dictionary<LayerType, string> layerNames = new Dictionary<LayerType, string>
        {
            {LayerType.Platform, "Layer1"},
            {LayerType.Trampoline, "Layer2"},
            {LayerType.Player, "Layer3"},
            {LayerType.Gems, "Layer4"},
            {LayerType.Particle, "Layer5"},
            {LayerType.Lava, "Layer6"},
            {LayerType.Environment, "Layer7"},
        };

        private static Dictionary<LayerType, int> layerMasks;

        private static void InitializeLayerMasks()
        {
            layerMasks = new Dictionary<LayerType, int>(layerNames.Count);
            foreach (var entry in layerNames)
            {
                // LayerMask.NameToLayer gives -1 for a name that is not defined, and that value is
                // stored as is.
                layerMasks.Add(entry.Key, LayerMask.NameToLayer(entry.Value));
            }
        }


        public static int GetLayerId(LayerType type)
        {
            if (layerMasks == null)
            {
                InitializeLayerMasks();
            }
            // A LayerType missing from layerNames throws KeyNotFoundException here.
            return layerMasks[type];
        }

        public static int GetLayerMask(LayerType type)
        {
            // Turns the index into a one-bit mask for physics queries, e.g. layer 8 gives 256.
            return 1 << GetLayerId(type);
        }
    }
}
