/*
 * Creates a new AccountModel on construction and exposes it through Model.
 */
using MagicArrow.Presentation.Model;


namespace MagicArrow.Presentation.Factory.Account
{
    public class AccountModelFactory
    {
        public AccountModel Model { get; set; }
        public AccountModelFactory()
        {
            Model = new AccountModel();
        }
    }
}
