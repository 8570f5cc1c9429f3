/*
 * A board cell with a movement type fixed at construction, plus the counted flag and score that
 * Individuo sets while following the arrows.
 */
namespace MagicArrow.AI
{
    using MagicArrow.Common;
    using System;

    public class Elemento : ICloneable
    {
        public Elemento(Tile.TileType enMovementType)
        {
            this.enMovementType = enMovementType;
        }
        public Tile.TileType enMovementType { get; private set; }
        public bool AptidaoContabilizada { get; set; }
        public int Aptidao { get; set; }

        public object Clone()
        {
            // Aptidao is not copied, so the clone starts at zero.
            return new Elemento(this.enMovementType) { AptidaoContabilizada = this.AptidaoContabilizada };
        }
    }
}
