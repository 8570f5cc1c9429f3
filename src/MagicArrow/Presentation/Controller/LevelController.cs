/*
 * Handles level selection: view events reset the game, load the level list into a view model, or
 * choose a level to play. A chosen level is stored in the SceneParameter store under "Level"
 * before the "GameLevel" scene is loaded, with or without a fade. A positive page index is also
 * stored, under "PageIndexSelected".
 */
using MagicArrow.Common;
using MagicArrow.Domain;
using MagicArrow.Presentation.Model;
using MagicArrow.Presentation.View;
using UnityEngine;
namespace MagicArrow.Presentation.Controller
{
    public class LevelController : BaseController
    {
        private LevelModel Model { get; set; }
        private LevelView View { get; set; }

        public LevelController(LevelModel model, LevelView view) : base(model, view)
        {
            Model = model;
            View = view;
            View.onLevelStart += new System.EventHandler<LevelStartEventArgs>(View_OnLevelStart);
            View.onGameStageSelected += new System.EventHandler<GameStageSelectedEventArgs>(View_OnGameStageSelected);
            View.onResetGame += new System.EventHandler<ResetGameEventArgs>(View_OnResetGame);
        }

        void View_OnResetGame(object sender, ResetGameEventArgs e)
        {
            Model.ResetGame();
        }

        private void View_OnLevelStart(object sender, LevelStartEventArgs e)
        {
            Model.LoadLevels(e.LevelVM);
        }

        private void View_OnGameStageSelected(object sender, GameStageSelectedEventArgs e)
        {
            Level level = null;
            // A positive IdLevel selects that level directly; otherwise the model looks up the
            // level after IdLevelPrevious and also sets PageIndex.
            if (e.IdLevel > 0)
            {
                level = Model.SelectLevel(e.IdLevel);
            }
            else
                level = Model.SelectNextLevel(e.IdLevelPrevious, out e.PageIndex);

            if (level != null)
            {
                if (e.PageIndex > 0)
                {
                    SceneParameter.instance.Add("PageIndexSelected", e.PageIndex);
                }

                SceneParameter.instance.Add("Level", level);
                if (e.DisableAutoFade)
                {
                    Application.LoadLevel("GameLevel");
                }
                else
                {
                    AutoFade.LoadLevel("GameLevel", 0.5f, 1.5f, Color.black);
                }
            }
            else
                e.EndOfLevels = true;           
        }
    }
}
