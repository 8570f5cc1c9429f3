/*
 * Fills the level's instruction panel with the title and one line each for the time limit, move
 * limit and target score, showing only the challenge types the level enables.
 */
using UnityEngine;
using UnityEngine.UI;
using MagicArrow.Domain;
using MagicArrow.Presentation.LocalResources;
using MagicArrow.Common.Helper;

public class ChallengeInstruction : MonoBehaviour
{
    public Text LevelTitle;

    public GameObject TimeGO;
    public Text TimeText;

    public GameObject MoveGO;
    public Text MovesText;

    public GameObject PointsGO;
    public Text PointsText;
    
	public void DisplayChallengeInstruction(Level levelSettings)
    {
        LevelTitle.text = string.Format(LevelMessages.LevelStageName, levelSettings.Nome);

        // Disabled rows are hidden, but their text is left untouched, so only enabled rows are
        // rewritten below.
        TimeGO.SetActive(levelSettings.Challenge.TimeEnabled);
        MoveGO.SetActive(levelSettings.Challenge.MoveEnabled);
        PointsGO.SetActive(levelSettings.Challenge.ScoreEnabled);

        if (levelSettings.Challenge.TimeEnabled)
        {
            // TempoEmSegundos is a count of seconds, turned into display text by FormatUtilities
            // before it is placed in the message.
            TimeText.text = string.Format(ChallengeMessages.TimeInstruction, FormatUtilities.IntToTimeFormatted(levelSettings.TempoEmSegundos));
        }
        
        if (levelSettings.Challenge.MoveEnabled)
        {
            MovesText.text = string.Format(ChallengeMessages.MoveInstruction, levelSettings.Movimentos);
        }

        if (levelSettings.Challenge.ScoreEnabled)
        {
            PointsText.text = string.Format(ChallengeMessages.TargetScoreInstruction, levelSettings.ScoreTarget);
        }
	}

}
