/*
 * Wires the game stage's view and model to each other in both directions. View events become model
 * calls: game start, screen touch, shoot button and challenge timer tick. Model events become view
 * updates: tile created or destroyed, challenge updated, turn ended, won and game over. The level
 * to play is read from the SceneParameter store under "Level", so it must be stored there before
 * the view raises its game-started event. Touch results go back to the view through the event
 * args.
 */
using MagicArrow.Common;
using MagicArrow.Domain;
using MagicArrow.Presentation.Model;
using MagicArrow.Presentation.Model.GameStage;
using MagicArrow.Presentation.View.GameStage;
using System;
using UnityEngine;

namespace MagicArrow.Presentation.Controller
{
    public class GameStageController : BaseController
    {
        GameStageView view;
        GameStageModel model;

        /// <summary>
        /// The base constructor runs first and subscribes the shared upload and audio handlers on
        /// these same model and view objects.
        /// </summary>
        public GameStageController(GameStageModel gameStageModel, GameStageView gameStageView) : base(gameStageModel, gameStageView)
        {

            view = gameStageView;
            view.onGameStarted += new System.EventHandler<GameStartedEventArgs>(View_OnGameStarted);
            view.onScreenTouchedClicked += new System.EventHandler<ScreenTouchedClickedEventArgs>(View_OnScreenTouchedClicked);
            view.onShootClicked += View_onShootClicked;
            view.ChallengeView.onTimerTick += ChallengeView_OnTimerTick;

            model = gameStageModel;
            model.onCreatingTile += new EventHandler<CreatingTileEventArgs>(Model_OnCreatingTile);
            model.onDestroyTile += new EventHandler<DestroyTileEventArgs>(Model_onDestroyTile);
            model.onUpdateChallenge += new EventHandler<UpdateChallengeEventArgs>(Model_onUpdateChallenge);
            model.onPlayerEndTurn += new EventHandler<PlayerEndTurnEventArgs>(Model_OnPlayerEndTurn);            
            model.onHeroWon += new EventHandler<HeroWonEventArgs>(Model_OnWon);
            model.onGameOver += new EventHandler<GameOverEventArgs>(Model_OnGameOver);


        }

        void Model_OnCreatingTile(object sender, CreatingTileEventArgs e)
        {            
            view.CreateInstance(e.prefab, e.boardGridItemPosition);
        }

        void Model_onUpdateChallenge(object sender, UpdateChallengeEventArgs e)
        {
            view.ChallengeView.UpdateHeroScore(e.Challenge.GetTotalPoints());
            view.ChallengeView.UpdateMoves(e.Challenge.GetMovesLeft());
        }
        void Model_onDestroyTile(object sender, DestroyTileEventArgs e)
        {
            view.DestroyTile(e.tileToBeDestroied);
        }

        void Model_OnPlayerEndTurn(object sender, PlayerEndTurnEventArgs e)
        {
            view.EndOfPlayerTurn(e.EndOfTurnVM);
        }

        void Model_OnWon(object sender, HeroWonEventArgs e)
        {
            view.HeroWonGame(e.LevelSettings, e.ShowAds);
        }
        void Model_OnGameOver(object sender, GameOverEventArgs e)
        {
            view.GameOver(e.Level, e.ShowAds);
        }

        private void View_OnGameStarted(object sender, GameStartedEventArgs e)
        {
            // The cast expects a Level under this key; LevelController stores one there before
            // loading the game scene.
            var level = (Level)SceneParameter.instance.GetValue("Level");
            model.BuildGameStage(level, view.HeroView);
        }

        void ChallengeView_OnTimerTick(object sender, View.GameStage.TimerTickEventArgs e)
        {
            model.UpdateChallengeTime(e.TimeInSecondsRemaining);
        }

        void View_OnScreenTouchedClicked(object sender, ScreenTouchedClickedEventArgs e)
        {
            bool playerTouchTile = false;
            // EnableShoot is true whenever any tile is selected, even if this touch missed;
            // PlayerTouchTile is true only when this touch selected a tile.
            e.EnableShoot = model.CheckTileSelection(e.position, out playerTouchTile);
            e.PlayerTouchTile = playerTouchTile;
        }


        void View_onShootClicked(object sender, ButtonClickedEvetArgs e)
        {
            // The click's value is cast to HeroView, so the view must put its hero object in it.
            model.HeroStartMove((HeroView)e.value);
        }

    }
}
