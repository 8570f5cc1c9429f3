namespace MagicArrow.Common
{
    /// <summary>
    /// A range of how many tiles of a kind a board gets, both ends included.
    /// </summary>
    public class Count
    {
        public int minimum;
        public int maximum;

        public Count(int min, int max)
        {
            minimum = min;
            maximum = max;
        }
    }
}
