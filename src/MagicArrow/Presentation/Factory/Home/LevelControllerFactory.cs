/*
 * Creates a LevelController for the given model and view and keeps it only in a private field with
 * no accessor.
 */
using MagicArrow.Presentation.Controller;
using MagicArrow.Presentation.Model;
using MagicArrow.Presentation.View;


namespace MagicArrow.Presentation.Factory.Home
{
    public class LevelControllerFactory
    {
        LevelController LevelController;

        public LevelControllerFactory(LevelModel model, LevelView view)
        {
            LevelController = new LevelController(model, view);
        }
    }
}
