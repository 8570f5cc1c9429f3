/*
 * Creates a new HomeModel on construction and exposes it through Model.
 */
using MagicArrow.Presentation.Model;


namespace MagicArrow.Presentation.Factory.Home
{
    public class HomeModelFactory
    {
        public HomeModel Model { get; set; }
        public HomeModelFactory()
        {
            Model = new HomeModel();
        }
    }
}
