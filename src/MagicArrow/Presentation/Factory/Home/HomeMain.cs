/*
 * Unity component that, on Awake, builds a HomeModel, reads the HomeView component from the
 * assigned GameObject and joins the two through a HomeController. The controller's handlers on the
 * view's events keep it reachable after Awake returns.
 */
using MagicArrow.Presentation.Model;
using MagicArrow.Presentation.View;
using UnityEngine;


namespace MagicArrow.Presentation.Factory.Home
{
    public class HomeMain : MonoBehaviour
    {
        public GameObject HomeView;

        private void Awake()
        {            
            HomeModelFactory ModelFactory = new HomeModelFactory();
            HomeModel Model = ModelFactory.Model;

            var HomeViewInstance = HomeView.GetComponent<HomeView>();
            HomeViewFactory ViewFactory = new HomeViewFactory(HomeViewInstance);
            HomeView View = ViewFactory.View;

            HomeControllerFactory ControllerFactory = new HomeControllerFactory(Model, View);
            var Controller = ControllerFactory.HomeController;
        }
    }
}
