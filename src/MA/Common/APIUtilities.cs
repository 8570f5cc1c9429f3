using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace MA.Common
{
    /// <summary>
    /// Posts JSON to the game's web service; one instance is kept across scenes.
    /// </summary>
    public class APIUtilities : MonoBehaviour
    {
        public static APIUtilities instance;

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else if (instance != this)
            {
                Destroy(gameObject);
            }

            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// The request is done when it returns; the repositories wait on isDone.
        /// </summary>
        public WWW Post(JSONObject json, string url, int timeout)
        {
            var headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            return new WWW(url, Encoding.UTF8.GetBytes(json.ToString()), headers);
        }
    }
}
