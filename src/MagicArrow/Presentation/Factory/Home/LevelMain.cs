/*
 * Unity component that, on Awake, builds a LevelModel, reads the LevelView component from the
 * assigned GameObject and creates the level controller. The factory is not kept, so afterwards
 * only the view's event handlers reference the controller.
 */
using MagicArrow.Presentation.Model;
using MagicArrow.Presentation.View;
using UnityEngine;


namespace MagicArrow.Presentation.Factory.Home
{
    public class LevelMain : MonoBehaviour
    {
        public GameObject LevelView;

        private void Awake()
        {                       
            LevelModelFactory ModelFactory = new LevelModelFactory();
            LevelModel Model = ModelFactory.Model;

            var LevelViewInstance = LevelView.GetComponent<LevelView>();
            LevelViewFactory ViewFactory = new LevelViewFactory(LevelViewInstance);
            LevelView View = ViewFactory.View;

            LevelControllerFactory ControllerFactory = new LevelControllerFactory(Model, View); 
        }
    }
}
