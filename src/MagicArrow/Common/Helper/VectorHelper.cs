/*
 * Converts a direction tile type into the Unity vector for one step that way, for code that moves
 * along a tile's arrow.
 */
using static MagicArrow.Common.Tile;
using UnityEngine;

namespace MagicArrow.Common.Helper
{
    public static class VectorHelper
    {
        /// <summary>
        /// Each of the eight directions maps to a step vector with a z of zero.
        /// </summary>
        public static Vector3 CreateVectorByDirection(this TileType direction)
        {
            Vector3 Vector;
            switch (direction)
            {
                case TileType.Up: Vector = Vector3.up;
                    break;
                // Diagonals add two axis vectors without normalizing, so UpRight is (1, 1, 0) with
                // length about 1.41, one cell across on each axis.
                case TileType.UpRight: Vector = Vector3.up + Vector3.right;
                    break;
                case TileType.Right: Vector = Vector3.right;
                    break;
                case TileType.DownRight: Vector = Vector3.down + Vector3.right;
                    break;
                case TileType.Down: Vector = Vector3.down;
                    break;
                case TileType.DownLeft: Vector = Vector3.down + Vector3.left;
                    break;
                case TileType.Left: Vector = Vector3.left;
                    break;
                case TileType.UpLeft: Vector = Vector3.up + Vector3.left;
                    break;
                // Any tile type that is not one of the eight directions throws, so callers must
                // pass only direction tiles.
                default: throw new UnityException("Nao foi possivel encontrar a direcao do player");
            }
            return Vector;
        }
    }
}
