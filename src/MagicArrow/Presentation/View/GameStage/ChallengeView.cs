/*
 * Shows the in-level challenge HUD: moves left, a countdown timer, and the target and current
 * score, each panel shown only if the level enables it. SetupLevelSettings configures score, moves
 * and timer in that order. It throws UnityException when an enabled limit is not positive, which
 * stops the remaining setup. The timer coroutine starts paused, counts down one second per tick
 * once unpaused, and raises onTimerTick with the seconds left.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MagicArrow.Common.Helper;
using UnityEngine;
using UnityEngine.UI;

namespace MagicArrow.Presentation.View.GameStage
{
	/// <summary>
	/// Sent once per elapsed second; the last tick carries 0.
	/// </summary>
	public class TimerTickEventArgs : EventArgs
	{
		public int TimeInSecondsRemaining { get; set; }
    }

	public class ChallengeView : MonoBehaviour
	{
		public GameObject MovementGO;
		public Text MovementValue;

		public GameObject TimerGO;
		public Text TimerValue;

		public GameObject ScoreGO;
		public Text TargetScoreValue;
		public Text HeroScoreValue;

        public GameObject TimeInstructions;
        public GameObject MoveInstructions;

		public event EventHandler<TimerTickEventArgs> onTimerTick = delegate { };
        
        private int currentTime;
        private bool pause;
		private bool stopTimer;

        public void SetupLevelSettings(Domain.Level levelSettings)
        {
            ActiveTargetScoreDisplay(levelSettings.Challenge.ScoreEnabled, levelSettings.ScoreTarget);
            ActiveMovementDisplay(levelSettings.Challenge.MoveEnabled, levelSettings.Movimentos);
            ActiveTimerDisplay(levelSettings.Challenge.TimeEnabled, levelSettings.TempoEmSegundos);
        }

		public void ActiveMovementDisplay(bool active, int moves)
		{
			this.MovementGO.SetActive(active);
			if (active)
			{
				if (moves > 0)
					UpdateMoves(moves);
				else
					throw new UnityException("To create movements you need set moves higher than 0.");
			}
		}

		public void ActiveTimerDisplay(bool active, int TotalTimeInSeconds)
		{
            TimerGO.SetActive(active);
			if (active)
			{
				if (TotalTimeInSeconds > 0)
					StartTimer(TotalTimeInSeconds);
				else
					throw new UnityException("To create timer you need set TotalTimeInSeconds higher than 0.");
			}
		}

		public void ActiveTargetScoreDisplay(bool active, int targetScore)
		{
            ScoreGO.SetActive(active);
			if (active)
			{
				if (targetScore > 0)
					UpdateTargetScore(targetScore);
				else
					throw new UnityException("To create score you need set targetScore higher than 0.");
			}
		}

		public void UpdateMoves(int moves)
		{
			// Zero-padded to two digits, so 7 shows 07; 100 or more shows all its digits.
			this.MovementValue.text = moves.ToString("00");
		}

        private void UpdateTimeText()
        {
            this.TimerValue.text = FormatUtilities.IntToTimeFormatted(currentTime);
        }

        private void UpdateTargetScore(int TargetScore)
        {
            // Six digits, so 1500 shows 001500.
            this.TargetScoreValue.text = TargetScore.ToString("000000");
        }

		public void UpdateHeroScore(int HeroScore)
		{
			this.HeroScoreValue.text = HeroScore.ToString("000000");
		}

        public void StartTimer(int TotalTimeInSeconds)
		{
            this.currentTime = TotalTimeInSeconds;
            UpdateTimeText();
			// The timer starts paused, so no time passes until PauseTimeCountage(false) is called.
			this.pause = true;
            StartCoroutine(TimerTick());
        }

        IEnumerator TimerTick()
        {
            // A paused pass yields for one frame. An unpaused pass waits one second, decrements
            // and raises onTimerTick, so starting at 3 gives ticks of 2, 1 and 0.
            while (currentTime > 0)
            {
				// Stop and pause are read only before the one-second wait, so a stop during that
				// wait still lets the current tick happen.
				if (stopTimer)
					break;

                if (pause)
                {
                    yield return null;
                }
                else
                {
                    yield return new WaitForSeconds(1);
                    currentTime--;
                    UpdateTimeText();
                	this.onTimerTick(this, new TimerTickEventArgs() { TimeInSecondsRemaining = currentTime });
                }
			}
        }

        public void PauseTimeCountage(bool pauseGame)
        {
            this.pause = pauseGame;
        }

		public void StopTimer()
		{
			this.stopTimer = true;
		}

        public void ShowMoveInstructions()
        {
            MoveInstructions.SetActive(true);
        }

        public void ShowTimeInstructions()
        {
            TimeInstructions.SetActive(true);
        }
    }
}
