/*
 * Connects an account view to its model. The constructor subscribes to the view's login and
 * form-send events. Each handler passes the event's AccountVM to the model and writes the outcome
 * back onto that same object, so the view reads it after raising the event.
 */
using MagicArrow.Domain;
using MagicArrow.Presentation.Model;
using MagicArrow.Presentation.View;
using System;

namespace MagicArrow.Presentation.Controller
{
    public class AccountController
    {
        private AccountModel Model { get; set; }
        private AccountView View { get; set; }

        public AccountController(AccountModel model, AccountView view)
        {
            Model = model;
            View = view;
            View.onFormSend += new EventHandler<FormSendEventArgs>(View_onFormSend);
            View.onLogin += new EventHandler<LoginEventArgs>(View_onLogin);

        }

        void View_onLogin(object sender, LoginEventArgs e)
        {
            // Results travel back through the event args, not a return value, so the view sees
            // them once the handlers have returned.
            var loginResult = Model.Login(e.AccountVM);
            e.AccountVM.IsAuthenticated = loginResult.IsAuthenticated;
            e.AccountVM.ValidationMessages = loginResult.OperationResult.Messages;
        }

        private void View_onFormSend(object sender, FormSendEventArgs e)
        {
            var result = Model.RegisterAccount(e.AccountVM);
            e.AccountVM.AccountRegistered = result.AccountRegistered;
            e.AccountVM.ValidationMessages = result.OperationResult.Messages;
        }
    }
}
