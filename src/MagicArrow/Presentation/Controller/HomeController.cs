/*
 * Home screen controller that adds one handler to the shared base wiring. It answers the view's
 * awaking event by loading the player settings from the model into the event args, which the view
 * reads right after raising it.
 */
using MagicArrow.Presentation.Model;
using MagicArrow.Presentation.View;
using System;

namespace MagicArrow.Presentation.Controller
{
    public class HomeController : BaseController
    {
        private HomeModel Model { get; set; }
        private HomeView View { get; set; }

        public HomeController(HomeModel model, HomeView view) : base(model, view)
        {
            Model = model;
            View = view;
            View.onAwaking += new EventHandler<HomeViewAwakingEventArgs>(View_OnAwaking);
        }

        private void View_OnAwaking(object sender, HomeViewAwakingEventArgs e)
        {
            e.PlayerSettingsVM = Model.LoadPlayerSettings();
        }
    }
}
