/*
 * Unity component that, on Awake, builds the account model, reads the AccountView component from
 * the assigned GameObject and joins the two through a controller. No field here keeps the
 * controller; it stays referenced through the handlers it subscribes on the view.
 */
using MagicArrow.Presentation.Controller;
using MagicArrow.Presentation.Model;
using MagicArrow.Presentation.View;
using UnityEngine;


namespace MagicArrow.Presentation.Factory.Account
{
    public class AccountMain : MonoBehaviour
    {
        public GameObject GameObjectView;

        private void Awake()
        {
            AccountModelFactory ModelFactory = new AccountModelFactory();           
            AccountModel Model = ModelFactory.Model;

            var accountViewInstance = GameObjectView.GetComponent<AccountView>();
            AccountViewFactory ViewFactory = new AccountViewFactory(accountViewInstance);
            AccountView View = ViewFactory.View;

            AccountControllerFactory ControllerFactory = new AccountControllerFactory(Model, View);
            var Controller = ControllerFactory.Controller;
        }
    }
}
