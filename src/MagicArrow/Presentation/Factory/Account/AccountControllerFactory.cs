/*
 * Creates an AccountController from the given model and view, which subscribes its handlers to the
 * view's events, and holds it in Controller.
 */
using MagicArrow.Presentation.Controller;
using MagicArrow.Presentation.Model;
using MagicArrow.Presentation.View;
using UnityEngine;


namespace MagicArrow.Presentation.Factory.Account
{
    public class AccountControllerFactory
    {
        public AccountController Controller { get; set; }

        public AccountControllerFactory(AccountModel model, AccountView view)
        {
            Controller = new AccountController(model, view);
        }
    }
}
