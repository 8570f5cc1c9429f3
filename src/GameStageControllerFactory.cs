/*
 * Builds a GameStageController from an existing model and view and keeps it in a settable property
 * for the caller.
 */
using MagicArrow.Presentation.Controller;
using MagicArrow.Presentation.Model.GameStage;
using MagicArrow.Presentation.View.GameStage;

class GameStageControllerFactory
{
    public GameStageController gameStageController { get; set; }

    public GameStageControllerFactory(GameStageModel gameStageModel, GameStageView gameStageView)
    {
        gameStageController = new GameStageController(gameStageModel, gameStageView);
    }
}
