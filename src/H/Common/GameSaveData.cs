using System.Collections.Generic;

namespace H.Common
{
    /// <summary>
    /// Per-game save: best score, rank and games played. A true "save" argument writes the save locally at once.
    /// </summary>
    public class GameSaveData : AbstractSaveData
    {
        long bestScore;
        int rank;
        int gamesPlayed;

        public long GetBestScore()
        {
            return bestScore;
        }

        public void SetBestScore(long score, bool save)
        {
            bestScore = score;
            if (save) SaveLocally();
        }

        public void SetRank(int newRank, bool save)
        {
            rank = newRank;
            if (save) SaveLocally();
        }

        public void AddGamesPlayed(bool save)
        {
            gamesPlayed++;
            if (save) SaveLocally();
        }

        // Category -> selected item ids, for the customization window.
        public virtual Dictionary<string, List<string>> GetSelectedVanityItems()
        {
            return new Dictionary<string, List<string>>();
        }

        // Keeps the higher best score.
        public override void MergeSave(AbstractSaveData mergeWith)
        {
            if (mergeWith is GameSaveData other && other.bestScore > bestScore)
            {
                bestScore = other.bestScore;
            }
        }

        public override bool IsLocal => isLocal;

        // Writes every field to PlayerPrefs.
        public override void SaveLocally()
        {
            HCommon.Save.WriteLocal(this);
        }
    }
}
