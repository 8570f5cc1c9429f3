/*
 * Account data for registering and logging in through an injected account repository. The player
 * repository is passed on to the Players it creates. Both repositories must be set before
 * registering or logging in, or ArgumentNullException is thrown. FirstLogin tries to authenticate
 * first. Under automatic login it derives credentials from the device identifier and registers
 * them if authentication fails. With saveLocal, the resulting Player is saved locally.
 */
using System;
using UnityEngine;

namespace MagicArrow.Domain
{
    public class Account
    {
        public Account()
        {
        }
        /// <summary>
        /// Registration outcome from the repository. Token is what later identifies the new player.
        /// </summary>
        public class RegisterAccountResult
        {
            public string Email;
            public string Token;
            public bool AccountRegistered;
            public OperationResult OperationResult = new OperationResult();
        }

        public class LoginResult
        {
            public bool IsAuthenticated;
            public Player Player;
            public OperationResult OperationResult = new OperationResult();
        }
        #region "[Property]"
        public IAccountRepository Repository { get; set; }
        public IPlayerRepository PlayerRepository { get; set; }
        public string Token { get; set; }
        public string Email { get; set; }
        public string FacebookID { get; set; }
        public string NickName { get; set; }
        public string Password { get; set; }
        public string PasswordConfirmation { get; set; }
        public DateTime RegisterDate { get; set; }
        public string DeviceID { get; set; }
        public string OS { get; set; }
        public bool AutomaticLogin { get; set; }
        #endregion

		/// <summary>
		/// Registers and saves the resulting player locally.
		/// </summary>
		public Account.RegisterAccountResult RegisterAccount()
		{
			return this.RegisterAccount(true);
        }

		public Account.RegisterAccountResult RegisterAccount(bool saveLocal)
        {
            Player Player = null;
            if (Repository == null)
                throw new ArgumentNullException("Account Repository is null");

            if (PlayerRepository == null)
                throw new ArgumentNullException("Player Repository is null");

            // Stamped before the repository call so the registration sent carries the date, device
            // and OS.
            RegisterDate = DateTime.Now;
            DeviceID = SystemInfo.deviceUniqueIdentifier;
            OS = SystemInfo.operatingSystem;

            RegisterAccountResult result = Repository.RegisterAccount(this);

            // A Player is built when a token came back, and also under automatic login even
            // without one.
            if (!String.IsNullOrEmpty(result.Token) || this.AutomaticLogin)
            {
                Player = new Player();
                Player.Repository = PlayerRepository;
                Player.Token = result.Token;

                // An automatic login without a token is flagged on the Player, not reported
                // through the result.
                if (String.IsNullOrEmpty(result.Token))
                    Player.AutoLoginFailed = true;

                if (saveLocal)
                    Player.SavePlayerLocal();
            }

            // The Player built above is not part of what this method returns.
            return result;
        }

		/// <summary>
		/// Logs in and saves the resulting player locally.
		/// </summary>
		public LoginResult FirstLogin()
		{
			return this.FirstLogin(true);
        }

		public LoginResult FirstLogin(bool saveLocal)
        {
            LoginResult result = new LoginResult();
            if (Repository == null)
                throw new ArgumentNullException("Repository is null");

            if (PlayerRepository == null)
                throw new ArgumentNullException("Player Repository is null");

            if (this.AutomaticLogin)
            {
                // The device identifier drives both email and password, so each device derives the
                // same credentials on every call.
                this.Email = String.Format("{0}{1}", SystemInfo.deviceUniqueIdentifier, "@autologin.example");
                this.Password = SystemInfo.deviceUniqueIdentifier + "<PASSWORD_SUFFIX>";
            }

            result = this.Authenticate();
            // Only an authenticated result with a Player gets the player repository attached and
            // saved.
            if (result != null && result.IsAuthenticated && result.Player != null)
            {
                result.Player.Repository = PlayerRepository;
                if (saveLocal)
                    result.Player.SavePlayerLocal();
            }
            else if (this.AutomaticLogin)
            {
                // For automatic registration the confirmation reuses the derived password; the
                // nickname is a plain one, so that the password is not shown with it.
                this.NickName = "Player";
                this.PasswordConfirmation = Password;
                // A failed login under automatic login falls through to registering an account
                // with the derived credentials.
                RegisterAccountResult registerResult = this.RegisterAccount(saveLocal);
                if (registerResult != null && registerResult.AccountRegistered)
                {
                    // This Player carries only the token. When saveLocal is true, RegisterAccount
                    // has already saved its own Player. A login that answered nothing gets a result.
                    if (result == null)
                        result = new LoginResult();
                    // Marks the login as authenticated from the registration token alone.
                    result.IsAuthenticated = true;
                    result.Player = new Player();
                    result.Player.Token = registerResult.Token;
                }

            }

            return result;

        }

        /// <summary>
        /// Checks that email and password are present before asking the repository to log in.
        /// </summary>
        internal Account.LoginResult Authenticate()
        {
            LoginResult loginResult = new LoginResult();
            // Each missing field adds its own message, so both can be reported at once.
            if (String.IsNullOrEmpty(Email))
                loginResult.OperationResult.AddMessage("Enter email");

            if (String.IsNullOrEmpty(Password))
                loginResult.OperationResult.AddMessage("Enter password");

            // The repository is called only while Result is still successful. Otherwise the local
            // result with its messages is returned and no login happens.
            if (loginResult.OperationResult.Result == OperationResult.EnumReturn.successful)
                loginResult = this.Repository.Login(Email, Password);

            return loginResult;
        }



    }
}
