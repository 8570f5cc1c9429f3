/*
 * Serializable per-level record in the player file; PlayerRepository stores domain MovesLeft in
 * MovesUsed and TimeLeft in TimeUsed and maps them back, so values round-trip unchanged.
 */
using System;
using UnityEngine;

namespace MagicArrow.Repository.DTO
{
    [Serializable]
    public class PlayerLevelDTO
    {
        public long Id;
        public int IdLevel;
        public string IdPlayer;
        public int Score;
        public int PointsEarned;
        public int TimeUsed;
        public int MovesUsed;
        public int QtyTilesDestroied;
        public int QtyTilesTrapDestroied;
        public int QtyTilesBonusDestroied;
        public DateTime StartedDate;
        public DateTime FinishedDate;
        public string FeedBack;
        public int NumberOfAttempts;
        public bool PendingSynchronization;

    }
}
