/*
 * Creates a HomeController from the given model and view, which subscribes its handlers to the
 * view's events, and holds it in HomeController.
 */
using MagicArrow.Presentation.Controller;
using MagicArrow.Presentation.Model;
using MagicArrow.Presentation.View;
using UnityEngine;


namespace MagicArrow.Presentation.Factory.Home
{
    public class HomeControllerFactory
    {
        public HomeController HomeController { get; set; }

        public HomeControllerFactory(HomeModel model, HomeView view)
        {
            HomeController = new HomeController(model, view);                     
        }
    }
}
