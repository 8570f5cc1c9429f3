/*
 * AccountRepository sends account registration and login requests as JSON to the remote API and
 * blocks until each answer arrives or WaitEndResponse gives up. Each method always returns a
 * result object, never null: a deserialized server reply when the response can be used, otherwise
 * a default or error-filled result. Login treats a 401 reply as a normal answer so the server's
 * own explanation reaches the caller.
 */
using MagicArrow.Common.Helper;
using MagicArrow.Domain;
using UnityEngine;

namespace MagicArrow.Repository
{
    public class AccountRepository : BaseRepository, IAccountRepository
    {
        /// <summary>
        /// Register account on player
        /// </summary>
        /// <param name="account"></param>
        /// <returns></returns>
        public Account.RegisterAccountResult RegisterAccount(Account account)
        {
            Account.RegisterAccountResult registerAccountResult = null;

            // The request body mirrors the account fields, with the current local time added as
            // Date in the JSON date format from FormatUtilities.
            JSONObject jsonRegister = new JSONObject(JSONObject.Type.OBJECT);
            jsonRegister.AddField("Email", account.Email);
            jsonRegister.AddField("NickName", account.NickName);
            jsonRegister.AddField("Date", FormatUtilities.ToStringJsonDateTime(System.DateTime.Now));
            jsonRegister.AddField("DeviceID", account.DeviceID);
            jsonRegister.AddField("Pwd", account.Password);
            jsonRegister.AddField("PwdConfirmation", account.PasswordConfirmation);
            jsonRegister.AddField("FBID", account.FacebookID);
            jsonRegister.AddField("OS", account.OS);

            var www = MA.Common.APIUtilities.instance.Post(jsonRegister, string.Format("{0}{1}", Urlbase, "api/Account/Register"), 20);
            var isTimeOut = WaitEndResponse(ref www);

            // Success needs both no transport error and no timeout; only then is the reply parsed
            // and AccountRegistered set, otherwise a default result is returned.
            if (string.IsNullOrEmpty(www.error) && !isTimeOut)
            {
                registerAccountResult = JsonUtilities.JsonDeserializeGeneric<Account.RegisterAccountResult>(www.text);
                registerAccountResult.AccountRegistered = true;
            }
            else
            {
                registerAccountResult = new Account.RegisterAccountResult();
            }
            return registerAccountResult;
        }

        /// <summary>
        /// Login on remote service
        /// </summary>
        /// <param name="email"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public Account.LoginResult Login(string email, string password)
        {
            var loginResult = new Account.LoginResult();

            JSONObject jsonLogin = new JSONObject(JSONObject.Type.OBJECT);
            jsonLogin.AddField("Email", email);
            jsonLogin.AddField("Password", password);

            var www = MA.Common.APIUtilities.instance.Post(jsonLogin, string.Format("{0}{1}", Urlbase, "api/OAuth/PostAuthentication"), 20);
            var isTimeOut = WaitEndResponse(ref www);
            if (www.isDone)
            {
                // A 401 carries a JSON body describing the rejected credentials, so it is parsed
                // like a success; the error string is compared exactly, including its trailing
                // carriage return.
                if (string.IsNullOrEmpty(www.error) || www.error == "401 Unauthorized\r")
                {
                    loginResult = JsonUtilities.JsonDeserializeGeneric<Account.LoginResult>(www.text);
                }
                else
                {
                    if (!string.IsNullOrEmpty(www.error))
                    {
                        loginResult.OperationResult.AddErrorMessage(enResult.ServerError, "Problem to connect, check your internet!");
                        Debug.LogError(www.error);
                    }
                    else
                    {
                        loginResult.OperationResult.AddErrorMessage(enResult.ServerError, "Fail to login, check your internet and try again!");
                    }
                }
            }
            else
            {
                // The request did not finish within the wait; the message depends on whether the
                // request already reported an error, which is also logged.
                if (!string.IsNullOrEmpty(www.error))
                {
                    loginResult.OperationResult.AddErrorMessage(enResult.ServerError, "Problem to connect, check your internet!");
                    Debug.LogError(www.error);
                }
                else
                {
                    loginResult.OperationResult.AddErrorMessage(enResult.ServerError, "Fail to login, check your internet and try again!");
                }
            }
            return loginResult;
        }
    }
}
