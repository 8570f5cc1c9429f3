/*
 * Unity component that, on Awake, assembles the game stage from a new GameStageModel, the
 * GameStageView read from the assigned GameObject, and a controller joining them. That object must
 * carry a GameStageView, because the controller subscribes to its events straight away.
 */
using MagicArrow.Presentation.Model.GameStage;
using MagicArrow.Presentation.View.GameStage;
using UnityEngine;

namespace MagicArrow.Presentation.Factory
{
    public class GameStageMain : MonoBehaviour
    {
        public GameObject gameStageViewPrefab;

        private void Awake()
        {
            //Model
            GameStageModelFactory modelFactory = new GameStageModelFactory();
            GameStageModel model = modelFactory.Model;

            //View
            var gameStageViewInstance = gameStageViewPrefab.GetComponent<GameStageView>();
            GameStageViewFactory viewFactory = new GameStageViewFactory(gameStageViewInstance);
            GameStageView view = viewFactory.View;

            //Controller
            GameStageControllerFactory controllerFactory = new GameStageControllerFactory(model, view);
            var controller = controllerFactory.gameStageController;
           
        }
    }
    
}
