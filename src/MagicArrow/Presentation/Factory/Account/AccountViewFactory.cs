/*
 * Holds an existing AccountView passed in, creating nothing, and exposes it through View.
 */
using MagicArrow.Presentation.View;
using UnityEngine;


namespace MagicArrow.Presentation.Factory.Account
{
    public class AccountViewFactory
    {
        public AccountView View { get; set; }
        public AccountViewFactory(AccountView accountView)
        {
            View = accountView;
        }
    }
}
