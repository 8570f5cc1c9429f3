/*
 * Shared base for the HTTP repositories: the API base address and a blocking wait on a WWW
 * request.
 */
using UnityEngine;
using MagicArrow.Domain;
using MagicArrow.Common.Helper;
using System.Threading;

namespace MagicArrow.Repository
{
    public class BaseRepository
    {
        public static string Urlbase { get { return System.Environment.GetEnvironmentVariable("MAGICARROW_API_URL") ?? "https://api.game-services.example/"; } }
        /// <summary>
        /// Wait for response of web server timeout 10 second
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        protected bool WaitEndResponse(ref WWW response)
        {
            var isTimeOut = false;
            int waitTimeToResponse = 0;
            // Blocks the calling thread, polling once a second; a finished request returns at
            // once, otherwise timeout is reported after the eleventh sleep, about 11 seconds.
            while (!response.isDone)
            {
                Debug.Log("Waiting for " + waitTimeToResponse);
                Thread.Sleep(1000);
                waitTimeToResponse++;
                if (waitTimeToResponse > 10)
                {
                    isTimeOut = true;
                    break;
                }
            }
            return isTimeOut;
        }
    }
}
