/*
 * Runs the account screen: login, account creation and playing without an account. It copies form
 * fields into an AccountVM and raises onLogin or onFormSend. Handlers write the outcome into that
 * same AccountVM, and the view then reads it to either load the Map scene or show the validation
 * messages. On start it shows the loading modal and, half a second later, runs an automatic login.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using MagicArrow.Presentation.Model;

namespace MagicArrow.Presentation.View
{
    /// <summary>
    /// Carries the new-account form data to onFormSend handlers, which report back through
    /// AccountRegistered and ValidationMessages on the same AccountVM.
    /// </summary>
    public class FormSendEventArgs : EventArgs
    {
        public AccountVM AccountVM { get; set; }
    }
    /// <summary>
    /// Carries login data to onLogin handlers; the view reads the outcome from AccountVM, not from
    /// validationMessages.
    /// </summary>
    public class LoginEventArgs : EventArgs
    {
        public AccountVM AccountVM { get; set; }
        public IList<string> validationMessages { get; set; }
    }
    public class AccountView : BaseView
    {
        public GameObject SceneParameter;
        public GameObject FormLogin;
        public GameObject FormCreateNewAccount;
        public GameObject PanelModalMessages;
        public Text txtModalMessages;
        public InputField inputEmail;
        public InputField inputNickName;
        public InputField inputPassword;
        public InputField inputPasswordConfirmation;
        public InputField inputLoginEmail;
        public InputField inputLoginPwd;

        /// <summary>
        /// Both events start with an empty delegate, so raising them with no subscribers does not
        /// throw.
        /// </summary>
        public event EventHandler<FormSendEventArgs> onFormSend = delegate {};
        public event EventHandler<LoginEventArgs> onLogin = delegate { };

        void Awake()
        {
        }

        public void Start()
        {
            ShowLoading();

            // AutoLogin is invoked by name, so renaming that method would silently stop it being
            // called.
            this.Invoke("AutoLogin", 0.5f);
        }

        public void btnLogin_OnClick()
        {
            var evtArgs = new LoginEventArgs();
            evtArgs.AccountVM = new AccountVM();
            evtArgs.AccountVM.Email = inputLoginEmail.text;
            evtArgs.AccountVM.Password = inputLoginPwd.text;

            // Handlers run synchronously and report back through IsAuthenticated and
            // ValidationMessages on this same AccountVM.
            onLogin(this, evtArgs);

            if (evtArgs.AccountVM.IsAuthenticated)
            {
                AutoFade.LoadLevel("Map", 0.5f, 1.5f, Color.black);
            }
            else
            {
                ShowMessages(evtArgs.AccountVM.ValidationMessages);
            }
        }

        public void btnContinueWithoutAccount_OnClick()
        {
            AutoLogin();
        }

        public void btnSelectAccountType_OnClick()
        {
            FormLogin.SetActive(false);
            FormCreateNewAccount.SetActive(false);
        }

        public void btnCreateAccount_OnClick()
        {
            this.FormLogin.SetActive(false);
            this.FormCreateNewAccount.SetActive(true);
        }

        public void btnConnectWithFacebook_OnClick()
        {
            Debug.Log("Metodo nao implementado");
        }

        void AutoLogin()
        {
            // Sends an empty AccountVM flagged AutomaticLogin, then loads Map directly, without a
            // fade and without checking the result.
            var evtArgs = new LoginEventArgs();
            evtArgs.AccountVM = new AccountVM();
            evtArgs.AccountVM.AutomaticLogin = true;

            onLogin(this, evtArgs);
            Application.LoadLevel("Map");
        }

        public void btnCreateAccountSend_OnClick()
        {
            FormSendEventArgs evtArgs = new FormSendEventArgs();
            evtArgs.AccountVM = new AccountVM();
            evtArgs.AccountVM.Email = inputEmail.text;
            evtArgs.AccountVM.NickName = inputNickName.text;
            evtArgs.AccountVM.Password = inputPassword.text;
            evtArgs.AccountVM.PasswordConfirmation = inputPasswordConfirmation.text;

            onFormSend(this, evtArgs);

            // Registration counts as done only when a handler set AccountRegistered; otherwise the
            // handler's messages are shown.
            if (evtArgs.AccountVM.AccountRegistered == true)
            {
                AutoFade.LoadLevel("Map", 0.5f, 1.5f, Color.black);
            }
            else
            {
                ShowMessages(evtArgs.AccountVM.ValidationMessages);
            }
        }
        
        public void btnReturnHome_OnClick()
        {
            AutoFade.LoadLevel("Main", 0.5f, 1.5f, Color.black);
        }

        public void btnCreateAccountCancel_OnClick()
        {
            this.FormLogin.SetActive(true);
            this.FormCreateNewAccount.SetActive(false);
        }

        void ShowMessages(IList<string> validationMessages)
        {
            this.PanelModalMessages.SetActive(true);
            // Puts a dash before every message, one per line: messages a and b become -a, a
            // newline, then -b, and an empty list shows a lone dash.
            this.txtModalMessages.text = "-" + string.Join("\n-", validationMessages.ToArray<string>());
        }
    }
}
