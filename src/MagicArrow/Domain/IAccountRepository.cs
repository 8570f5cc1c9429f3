namespace MagicArrow.Domain
{
    /// <summary>
    /// Accounts on the game's web service.
    /// </summary>
    public interface IAccountRepository
    {
        Account.RegisterAccountResult RegisterAccount(Account account);
        Account.LoginResult Login(string email, string password);
    }
}
