/*
 * Mutable carrier shared by the account view and controller. The view fills the input fields, and
 * the controller writes back AccountRegistered, IsAuthenticated and ValidationMessages after each
 * request.
 */
using System.Collections.Generic;

namespace MagicArrow.Presentation.Model
{
    public class AccountVM
    {
        public AccountVM()
        {
        }

        public bool AutomaticLogin { get; set; }
        public string Email { get; set; }
        public string NickName { get; set; }
        public string Password { get; set; }
        public string PasswordConfirmation { get; set; }
        public string FacebookID { get; set; }
        public bool AccountRegistered { get; set; }
        public IList<string> ValidationMessages { get; set; }
        public bool IsAuthenticated { get; set; }
    }
}
