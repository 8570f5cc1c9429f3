/*
 * Holds the game's display strings for level states, results, tutorial hints, challenge goals and
 * gameplay multipliers. Messages uses public static fields, while the other classes expose
 * read-only properties that return fixed literals. Several are format strings with a {0}
 * placeholder that callers fill through string.Format.
 */
using MagicArrow.Common;

namespace MagicArrow.Presentation.LocalResources
{
    public class Messages
    {
        /// <summary>
        /// These are static fields, not constants, so any code can reassign them at runtime.
        /// </summary>
        public static string LevelLocked = "Locked";
        public static string LevelOpen = "Next";
        public static string LevelSaved = "Won";
        /// <summary>
        /// The newline splits the subtitle into two display lines.
        /// </summary>
        public static string GameStatsSubTitleWinner = "Awesome...\nLevel complete! :)";
        public static string GameStatsSubTitleGameOver = "So sad :/\nLevel failed!";

    }
    public class LevelMessages
    {
        public static string ResetGamePlayTitle
        {
            get
            {
                return "Reset gameplay";
            }
        }
        public static string ResetGamePlayQuestion
        {
            get
            {
                // The newline puts the confirmation question on its own line.
                return "ALL your progress will be lost.\nConfirm?";
            }
        }
        public static string LevelStageName
        {
            get
            {
                // With 5 this formats as "Level 5".
                return "Level {0}";
            }
        }
    }

    public class TutorialMessages
    {
        public static string TutorialISelectPosition
        {
            get
            {
                return "Long paths generate a better score";
            }
        }
        public static string TutorialITapItemToSelect
        {
            get
            {
                return "Tap the block to choose the start position";
            }
        }

        public static string TutorialITapShootButton
        {
            get
            {
                // The escaped quotes show Shoot in quotation marks.
                return "Tap \"Shoot\" button to play";
            }
        }
    }

    public class ChallengeMessages
    {
        public static string MoveInstruction
        {
            get
            {
                // With 12 this formats as "12 moves".
                return "{0} moves";
            }
        }
        public static string TimeInstruction
        {
            get
            {
                // The value is shown as given, so callers pass minutes, not seconds.
                return "{0} minute(s)";
            }
        }
        public static string TargetScoreInstruction
        {
            get
            {
                return "{0} points";
            }
        }
    }

    public class GamePlayMessages
    {
        public static string BonusMultiplyText
        {
            get
            {
                // With 3 this formats as "X 3". The trap text below reads the same.
                return "X {0}";
            }
        }
        public static string TrapMultiplyText
        {
            get
            {
                return "X {0}";
            }
        }
    }
}
