/*
 * Holds the HomeView instance it is given, creating nothing, and exposes it through View.
 */
using MagicArrow.Presentation.View;
using UnityEngine;


namespace MagicArrow.Presentation.Factory.Home
{
    public class HomeViewFactory
    {
        public HomeView View { get; set; }
        public HomeViewFactory(HomeView homeView)
        {
            View = homeView;
        }
    }
}
