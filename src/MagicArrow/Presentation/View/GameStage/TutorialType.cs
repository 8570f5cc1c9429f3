namespace MagicArrow.Presentation.View.GameStage
{
    /// <summary>
    /// Values of Level.IdTutorial; 0 is a level without a tutorial.
    /// </summary>
    public enum TutorialType
    {
        FirstLevel = 1,
        Trap,
        Bonus,
        Moves,
        Time
    }
}
