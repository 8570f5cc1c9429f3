/*
 * Holds the GameStageView instance it is given, creating nothing, and exposes it through View.
 */
using MagicArrow.Presentation.View.GameStage;

namespace MagicArrow.Presentation.Factory
{
    public class GameStageViewFactory
    {
        public GameStageView View { get; set; }
        public GameStageViewFactory(GameStageView gameStageViewFromInstance)
        {
            View = gameStageViewFromInstance;
        }
    }
}
