namespace MagicArrow.Domain
{
    /// <summary>
    /// A level's limits and the player's progress against them; a limit of zero is not part of
    /// the challenge.
    /// </summary>
    public class Challenge
    {
        private readonly int scoreTarget;
        private int totalPoints;
        private int movesLeft;
        private int timeLeft;

        public Challenge(int moves, int timeInSeconds, int scoreTarget)
        {
            this.movesLeft = moves;
            this.timeLeft = timeInSeconds;
            this.scoreTarget = scoreTarget;
            MoveEnabled = moves > 0;
            TimeEnabled = timeInSeconds > 0;
            ScoreEnabled = scoreTarget > 0;
        }

        public bool MoveEnabled { get; private set; }
        public bool TimeEnabled { get; private set; }
        public bool ScoreEnabled { get; private set; }

        /// <summary>
        /// Adds points times count, plus extraPoints, to the total and returns it: a tile's points
        /// times its place in the shot, the turn's points times the bonus tiles hit, or a trap's
        /// loss times the traps hit.
        /// </summary>
        public int ComputeTileHitPoints(int points, int count, int extraPoints)
        {
            int computed = points * count + extraPoints;
            totalPoints += computed;
            return computed;
        }

        public int GetTotalPoints()
        {
            return totalPoints;
        }

        public void RemoveMovement(int moves)
        {
            if (MoveEnabled)
                movesLeft -= moves;
        }

        public int GetMovesLeft()
        {
            return movesLeft;
        }

        public void UpdateTime(int secondsLeft)
        {
            timeLeft = secondsLeft;
        }

        public int GetTimeLeft()
        {
            return timeLeft;
        }

        /// <summary>
        /// The target score is reached.
        /// </summary>
        public bool HasWinner()
        {
            return ScoreEnabled && totalPoints >= scoreTarget;
        }

        /// <summary>
        /// The moves or the time are used up.
        /// </summary>
        public bool IsGameOver()
        {
            return (MoveEnabled && movesLeft <= 0) || (TimeEnabled && timeLeft <= 0);
        }

        /// <summary>
        /// None before the target is reached; then 1, 2 from one and a half times the target, 3 from
        /// twice the target.
        /// </summary>
        public int CalculateStarsFinalScore()
        {
            if (!HasWinner())
                return 0;
            if (totalPoints >= scoreTarget * 2)
                return 3;
            if (totalPoints * 2 >= scoreTarget * 3)
                return 2;
            return 1;
        }
    }
}
