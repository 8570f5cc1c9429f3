// Stand-in for the game's web service: the four endpoints that the repositories call, taking and
// answering JSON in the shapes they send and read, with accounts and progress kept in a JSON file
// that it reads on start and writes after each change, on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameService
{
    public sealed class GameWebService : IDisposable
    {
        private class Account
        {
            public string Password;
            public string NickName;
            public string Token;
        }

        private readonly HttpListener listener = new HttpListener();
        private Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        private Dictionary<string, Dictionary<int, JObject>> progressByToken = new Dictionary<string, Dictionary<int, JObject>>();
        private long lastPlayerLevelId;
        private string file;

        /// <summary>Loads the file when it exists and serves on a free port of 127.0.0.1; returns the base URL, ending with '/'.</summary>
        public string Start(string file)
        {
            this.file = file;
            if (File.Exists(file))
            {
                JObject saved = JObject.Parse(File.ReadAllText(file));
                accounts = saved["Accounts"].ToObject<Dictionary<string, Account>>();
                progressByToken = saved["ProgressByToken"].ToObject<Dictionary<string, Dictionary<int, JObject>>>();
                lastPlayerLevelId = (long)saved["LastPlayerLevelId"];
            }
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string url = string.Format("http://127.0.0.1:{0}/", port);
            listener.Prefixes.Add(url);
            listener.Start();
            Task.Run(Serve);
            return url;
        }

        public void Dispose()
        {
            listener.Close();
        }

        private async Task Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            JObject request;
            using (var reader = new StreamReader(context.Request.InputStream))
            {
                try
                {
                    request = JObject.Parse(reader.ReadToEnd());
                }
                catch (JsonException)
                {
                    request = new JObject();
                }
            }

            int status = 200;
            JObject answer;
            lock (accounts)
            {
                switch (context.Request.Url.AbsolutePath)
                {
                    case "/api/Account/Register": answer = Register(request, ref status); break;
                    case "/api/OAuth/PostAuthentication": answer = Authenticate(request, ref status); break;
                    case "/api/Player/PlayerProgressSave": answer = SaveProgress(request, ref status); break;
                    case "/api/Player/PlayerProgressReset": answer = ResetProgress(request, ref status); break;
                    default: answer = Refusal("Not found", ref status, 404); break;
                }
            }

            byte[] body = Encoding.UTF8.GetBytes(answer.ToString(Formatting.None));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private void Save()
        {
            File.WriteAllText(file, JsonConvert.SerializeObject(new { Accounts = accounts, ProgressByToken = progressByToken, LastPlayerLevelId = lastPlayerLevelId }, Formatting.Indented));
        }

        private static JObject Refusal(string message, ref int status, int refusalStatus)
        {
            status = refusalStatus;
            return new JObject { ["OperationResult"] = new JObject { ["Messages"] = new JArray(message) } };
        }

        /// <summary>Stores the account and answers its email and token; an email is registered once.</summary>
        private JObject Register(JObject request, ref int status)
        {
            string email = (string)request["Email"] ?? "";
            if (accounts.ContainsKey(email))
                return Refusal("Email already registered", ref status, 400);

            var account = new Account { Password = (string)request["Pwd"], NickName = (string)request["NickName"], Token = Guid.NewGuid().ToString("N") };
            accounts[email] = account;
            progressByToken[account.Token] = new Dictionary<int, JObject>();
            Save();
            return new JObject { ["Email"] = email, ["Token"] = account.Token };
        }

        /// <summary>A known email with its password gets the player, its token and its progress.</summary>
        private JObject Authenticate(JObject request, ref int status)
        {
            string email = (string)request["Email"] ?? "";
            if (!accounts.TryGetValue(email, out Account account) || account.Password != (string)request["Password"])
            {
                JObject refusal = Refusal("Invalid email or password", ref status, 401);
                refusal["IsAuthenticated"] = false;
                return refusal;
            }
            return new JObject { ["IsAuthenticated"] = true, ["Player"] = PlayerAnswer(account.Token, account.NickName) };
        }

        private JObject PlayerAnswer(string token, string nickName)
        {
            return new JObject
            {
                ["Token"] = token,
                ["NickName"] = nickName,
                ["PlayerLevels"] = new JArray(progressByToken[token].Values.OrderBy(l => (int)l["IdLevel"]))
            };
        }

        /// <summary>Keeps each level's result under an id of its own; answers the player's levels.</summary>
        private JObject SaveProgress(JObject request, ref int status)
        {
            string token = (string)request["Token"] ?? "";
            if (!progressByToken.TryGetValue(token, out Dictionary<int, JObject> progress))
                return Refusal("Unknown token", ref status, 401);

            foreach (JObject level in (request["PlayerLevels"] as JArray ?? new JArray()).OfType<JObject>())
            {
                int idLevel = (int)level["IdLevel"];
                var saved = (JObject)level.DeepClone();
                saved.Remove("IdPlayerLevel");
                saved["Id"] = progress.TryGetValue(idLevel, out JObject earlier) ? earlier["Id"] : ++lastPlayerLevelId;
                saved["PendingSynchronization"] = false;
                progress[idLevel] = saved;
            }
            Save();
            string nickName = accounts.Values.First(a => a.Token == token).NickName;
            return PlayerAnswer(token, nickName);
        }

        /// <summary>Drops the player's progress.</summary>
        private JObject ResetProgress(JObject request, ref int status)
        {
            string token = (string)request["Token"] ?? "";
            if (!progressByToken.TryGetValue(token, out Dictionary<int, JObject> progress))
                return Refusal("Unknown token", ref status, 401);
            progress.Clear();
            Save();
            return new JObject();
        }
    }
}
