/*
 * Creates a new GameStageModel on construction and exposes it through Model.
 */
using MagicArrow.Presentation.Model.GameStage;

namespace MagicArrow.Presentation.Factory
{
    public class GameStageModelFactory
    {
        public GameStageModel Model { get; set; }
        public GameStageModelFactory()
        {
            Model = new GameStageModel();
        }
    }
}
