/*
 * Sets up one level button on the level-select screen: whether it can be clicked, whether its name
 * shows, and how many of three star images light up from the player's score on that level.
 */
using UnityEngine;
using UnityEngine.UI;
using MagicArrow.Domain;

public class ButtonLevel : MonoBehaviour
{
    public Text LevelName;
    public GameObject RateStatsImageOne;
    public GameObject RateStatsImageTwo;
    public GameObject RateStatsImageThree;

    public Button button;

    /// <summary>
    /// Exibe o progresso de um dado jogador em um estágio específico.
    /// </summary>
    public void LevelProgressSetup(Level level)
    {
        // The button is usable only when the level is won or flagged IsFirstLevelLocked; otherwise
        // the name label is hidden as well.
        button.interactable = level.PlayerWinLevel || level.IsFirstLevelLocked;

        if (level.PlayerWinLevel || level.IsFirstLevelLocked)
        {
            button.interactable = true;
            LevelName.text = level.Nome;
        }
        else
        {
            button.interactable = false;
            LevelName.gameObject.SetActive(false);
        }

        // A level with no player record counts as zero stars.
        var totalRate = level.PlayerLevel == null ? 0 : level.PlayerLevel.Score;
        EnableStarRate(totalRate);
    }

    /// <summary>
    /// Turns all stars off first, then lights them cumulatively: a score of 2 shows stars one and
    /// two, 3 or more shows all three, and 0 or less shows none.
    /// </summary>
    private void EnableStarRate(int totalRate)
    {
        RateStatsImageOne.gameObject.SetActive(false);
        RateStatsImageTwo.gameObject.SetActive(false);
        RateStatsImageThree.gameObject.SetActive(false);

        if (totalRate > 0)
        {
            RateStatsImageOne.gameObject.SetActive(true);
            if (totalRate > 1)
            {
                RateStatsImageTwo.gameObject.SetActive(true);
                if (totalRate > 2)
                {
                    RateStatsImageThree.gameObject.SetActive(true);
                }
            }
        }
    }
}
