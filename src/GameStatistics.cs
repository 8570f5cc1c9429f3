/*
 * Drives the end-of-level results screen. ShowWinnerStatistics and ShowGameOverStats both fill the
 * shared score, moves and time fields, set a subtitle and attach click handlers that carry the
 * level id; the win path also reveals stars one at a time. Every button plays the click sound and
 * loads the Map scene, with or without a fade depending on DisableFadeScene, and retry or
 * next-level first store the level id in SceneParameter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MagicArrow.Presentation.LocalResources;
using MagicArrow.Domain;
using MagicArrow.Common;
using UnityEngine.Events;
using MagicArrow.Common.Helper;

public class GameStatistics : MonoBehaviour
{
	public Text LevelNameText;
	public Text SubTitleText;
	public Text PointsValue;
	public Text TimeLeftValue;
	public Text MovesLeftValue;
	public Image RateStarOne;
	public Image RateStarTwo;
	public Image RateStarThree;

	public Button btnReturn;
	public Button btnRetryLevel;
	public Button btnNextLevel;

	/// <summary>
	/// When true, the buttons load the Map scene at once instead of going through AutoFade.
	/// </summary>
	internal bool DisableFadeScene;

	public GameObject Rate;

	public void ShowWinnerStatistics(Level level)
	{
        this.ShowStats(level);
		SubTitleText.gameObject.SetActive(true);
		Rate.SetActive(true);
		SubTitleText.text = Messages.GameStatsSubTitleWinner;
		AddActions(level.IdLevel);
		StartCoroutine(EnableStarRate(level.Challenge.CalculateStarsFinalScore()));
	}

	/// <summary>
	/// Shows stars cumulatively with 0.8 s between each: a rate of 2 shows star one, waits, shows
	/// star two, waits and ends.
	/// </summary>
	IEnumerator EnableStarRate(int totalRate)
	{
		RateStarOne.gameObject.SetActive(false);
		RateStarTwo.gameObject.SetActive(false);
		RateStarThree.gameObject.SetActive(false);
		if (totalRate > 0)
		{
			RateStarOne.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.8f);
			if (totalRate > 1)
			{
				RateStarTwo.gameObject.SetActive(true);
				yield return new WaitForSeconds(0.8f);
				if (totalRate > 2)
				{
					RateStarThree.gameObject.SetActive(true);
					yield return new WaitForSeconds(0.8f);
				}
			}
		}
	}

	public void ShowGameOverStats(Level level)
	{
        this.ShowStats(level);
		SubTitleText.gameObject.SetActive(true);
		SubTitleText.text = Messages.GameStatsSubTitleGameOver;
		// A lost level offers no next-level button, and the Rate panel is not switched on here.
		btnNextLevel.gameObject.SetActive(false);
		AddActions(level.IdLevel);
	}

	private void ShowStats(Level lvl)
    {
        LevelNameText.text = string.Format(LevelMessages.LevelStageName, lvl.Nome);
        // Disabled challenge parts show dashes; enabled ones are zero-padded, so 1234 points
        // becomes 001234 and 7 moves becomes 07.
        PointsValue.text = lvl.Challenge.ScoreEnabled ? lvl.Challenge.GetTotalPoints().ToString("000000") : "------";
		MovesLeftValue.text = lvl.Challenge.MoveEnabled ? lvl.Challenge.GetMovesLeft().ToString("00") : "--";
		TimeLeftValue.text = lvl.Challenge.TimeEnabled ? FormatUtilities.IntToTimeFormatted(lvl.Challenge.GetTimeLeft()) : "--:--";
    }
	
	public void buttonReturn_OnClick()
	{
		SoundManager.instance.SoundsButtonClick();

		if (DisableFadeScene)
			Application.LoadLevel("Map");
		else
			AutoFade.LoadLevel("Map", 0.5f, 1.5f, Color.black);
	}

	public void buttonRetry_OnClick(int IdLevel)
	{
		SoundManager.instance.SoundsButtonClick();
		// The level id is left in SceneParameter under RetryLevel before leaving the scene;
		// buttonNextLevel_OnClick does the same under LoadNextLevel.
		SceneParameter.instance.Add("RetryLevel", IdLevel);
		//realiza o teste para quando for chamado da scene do jogo via picker
		if (DisableFadeScene)
			Application.LoadLevel("Map");
		else
			AutoFade.LoadLevel("Map", 0.5f, 1.5f, Color.black);
	}

	public void buttonNextLevel_OnClick(int IdLevel)
	{
		SoundManager.instance.SoundsButtonClick();
		SceneParameter.instance.Add("LoadNextLevel", IdLevel);
		//realiza o teste para quando for chamado da scene do jogo via picker
		if (DisableFadeScene)
			Application.LoadLevel("Map");
		else
			AutoFade.LoadLevel("Map", 0.5f, 1.5f, Color.black);
	}
	
	void AddActions(int IdLevel)
	{
		// Each lambda captures IdLevel, so the buttons act on the level that was just shown.
		btnRetryLevel.onClick.AddListener(() => { buttonRetry_OnClick(IdLevel); });
		btnNextLevel.onClick.AddListener(() => { buttonNextLevel_OnClick(IdLevel); });
		btnReturn.onClick.AddListener(() => { buttonReturn_OnClick(); });
	}
}
