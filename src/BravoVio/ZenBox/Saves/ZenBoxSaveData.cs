/*
 * Stores the chosen cube skin and color set as ids, both starting as "default".
 * GetSelectedVanityItems returns a new dictionary on each call, with one id under each of the two
 * category names. MergeSave keeps the higher of the two best scores. The data is marked as not
 * local.
 */
using System.Collections.Generic;
using H.Common;
using UnityEngine;

namespace BravoVio.ZenBox.Saves
{
    [CreateAssetMenu(fileName = "ZenBoxGameSave.asset", menuName = "Dorrania/Save/ZenBoxGameSave")]
    public class ZenBoxSaveData : GameSaveData
    {
        public readonly string CUBE_CATEGORY = "Cubes";
        public readonly string COLOR_CATEGORY = "ColorSets";

        private string currentSkin = "default";
        private string currentColor = "default";

        public string CurrentSkin { get { return currentSkin; } }
        public string CurrentColor { get { return currentColor; } }

        public void SetCurrentCube(string cubeId)
        {
            currentSkin = cubeId;
        }

        public void SetCurrentColor(string colorId)
        {
            currentColor = colorId;
        }

        public override Dictionary<string, List<string>> GetSelectedVanityItems()
        {
            Dictionary<string, List<string>> selectedVanities = new Dictionary<string, List<string>>();
            selectedVanities.Add(CUBE_CATEGORY, new List<string>() { currentSkin });
            selectedVanities.Add(COLOR_CATEGORY, new List<string>() {currentColor});
            return selectedVanities;
        }

        public override void MergeSave(AbstractSaveData mergeWith)
        {
            if (mergeWith == null)
            {
                return;
            }

            ZenBoxSaveData save = (ZenBoxSaveData)mergeWith;

            if (save == null)
            {
                return;
            }

            // Only the best score is merged; the other save's skin and color selections are not
            // copied.
            SetBestScore((long)Mathf.Max(GetBestScore(), save.GetBestScore()), false);
        }

        public override bool IsLocal { get { return false; } }
    }
}
