/*
 * Event argument types that carry GameStageModel's results to the controller, plus EndOfTurnVM,
 * the score summary of one turn. Each is a plain container of public fields that the model fills
 * before raising the matching event.
 */
using MagicArrow.Common;
using MagicArrow.Domain;
using System;
using UnityEngine;

namespace MagicArrow.Presentation.Model.GameStage
{

    public class CreatingTileEventArgs : EventArgs
    {
        public GameObject prefab;
        public BoardGridItem boardGridItemPosition;
        public CreatingTileEventArgs(GameObject tilePrefab, BoardGridItem boardGrid)
        {
            prefab = tilePrefab;
            boardGridItemPosition = boardGrid;
        }
    }

    public class DestroyTileEventArgs : EventArgs
    {
        public Tile tileToBeDestroied;
    }

    public class UpdateChallengeEventArgs : EventArgs
    {
        public Challenge Challenge;
    }


    public class PlayerEndTurnEventArgs : EventArgs
    {
        public EndOfTurnVM EndOfTurnVM;
    }

    public class HeroWonEventArgs : EventArgs
    {
        public bool ShowAds;
        public Level LevelSettings;
    }

    public class GameOverEventArgs : EventArgs
    {
        public bool ShowAds;
        public Level Level;
    }


    public class EndOfTurnVM
    {
        public int GamePointsTotal;
        public int BonusHitTotalEarnedPoints;
        public int GamePointsWithBonusAndTrap;
        public int BonusHitCount;
        public int TrapHitTotalLostPoints;
        public int TrapHitCount;

        /// <summary>
        /// True only when the total after bonus and trap points is above zero; a total of -120
        /// gives false.
        /// </summary>
        public bool PointsMajorThanZero
        {
            get { return this.GamePointsWithBonusAndTrap > 0; }
        }
    }

}
