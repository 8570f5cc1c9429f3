/*
 * Serializable per-level progress record: scores, remaining time and moves, tile counts, dates,
 * attempts, and a PendingSynchronization flag marking entries still to be sent to the server.
 */
using System;
using UnityEngine;

namespace MagicArrow.Domain
{
    [Serializable]
    public class PlayerLevel
    {

        public long Id;
        public int IdLevel;
        public string IdPlayer;
        public int Score;
        public int PointsEarned;
        public int TimeLeft;
        public int MovesLeft;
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
