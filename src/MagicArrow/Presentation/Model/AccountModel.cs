/*
 * Turns account view models into Domain.Account objects and gives each a new AccountRepository and
 * PlayerRepository. It returns the domain's registration or login result unchanged, for the
 * controller to copy back to the view.
 */
using MagicArrow.Common;
using MagicArrow.Domain;
using MagicArrow.Repository;

namespace MagicArrow.Presentation.Model
{
    public class AccountModel
    {
        public AccountModel()
        {
        }

        /// <summary>
        /// Copies only identity and password fields; the caller attaches the repositories, and
        /// AutomaticLogin is left unset.
        /// </summary>
        private Domain.Account MapVMToDomain(AccountVM source)
        {
            Domain.Account account = new Domain.Account
            {
                Email = source.Email,
                FacebookID = source.FacebookID,
                NickName = source.NickName,
                Password = source.Password,
                PasswordConfirmation = source.PasswordConfirmation
            };

            return account;
        }

        public Domain.Account.RegisterAccountResult RegisterAccount(AccountVM accountVM)
        {
            var account = MapVMToDomain(accountVM);
            account.Repository = new AccountRepository();
            account.PlayerRepository = new PlayerRepository();
            return account.RegisterAccount();
        }

        public Domain.Account.LoginResult Login(AccountVM accountVM)
        {            
            // Login builds its own account with only email, password and the automatic-login flag,
            // then calls FirstLogin on it.
            return new Domain.Account
            {
                Email = accountVM.Email,
                Password = accountVM.Password,
                AutomaticLogin = accountVM.AutomaticLogin,
                Repository = new AccountRepository(),
                PlayerRepository = new PlayerRepository()
            }.FirstLogin();
        }
    }
}
