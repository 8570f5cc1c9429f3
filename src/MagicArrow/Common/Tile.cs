using UnityEngine;

namespace MagicArrow.Common
{
    /// <summary>
    /// A board cell: an arrow that sends the hero on, a bonus or a trap. It is the unit that
    /// MovingObject moves down the board when cells below it are emptied.
    /// </summary>
    public class Tile : MovingObject
    {
        public enum TileType
        {
            None,
            Up,
            UpRight,
            Right,
            DownRight,
            Down,
            DownLeft,
            Left,
            UpLeft,
            BonusTarget,
            Bomba,
            // The genetic search names the same directions this way.
            eMoveUp = Up,
            eMoveUpRight = UpRight,
            eMoveRight = Right,
            eMoveDownRight = DownRight,
            eMoveDown = Down,
            eMoveDownLeft = DownLeft,
            eMoveLeft = Left,
            eMoveUpLeft = UpLeft
        }

        public TileType tileType;
        public int scorePoints;
        public bool destroied;
        public bool skipFill;
        public BoardGridItem boardPosition;

        /// <summary>
        /// Only an arrow still in play can start a shot.
        /// </summary>
        public bool IsSelectable
        {
            get { return !destroied && tileType >= TileType.Up && tileType <= TileType.UpLeft; }
        }

        public void Select()
        {
            GetComponent<Animator>().SetBool("Selected", true);
        }

        public void Unselect()
        {
            GetComponent<Animator>().SetBool("Selected", false);
        }

        /// <summary>
        /// The tile leaves play: line casts pass through it, and it stays among the board's children
        /// until the refill destroys it.
        /// </summary>
        public void Hit(int points)
        {
            destroied = true;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Shifts the tile by whole cells: (0, -2) moves it two rows down.
        /// </summary>
        public void MoveEnemy(float xDir, float yDir)
        {
            AttemptMove<Tile>(xDir, yDir);
        }

        public void SetGridPosition(BoardGridItem gridItem)
        {
            boardPosition = gridItem;
        }

        /// <summary>
        /// A blocked tile stays where it is.
        /// </summary>
        protected override void OnCantMove<T>(T component)
        {
        }
    }
}
