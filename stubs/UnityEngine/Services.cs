// Stand-in for the engine (UnityEngine): logging, resources, application, device, screen, input,
// camera and the WWW web request. Nothing is rendered; the host feeds the input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Out.WriteLine("[log] " + message);
        }

        public static void LogError(object message)
        {
            Engine.Out.WriteLine("[error] " + message);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public static class Resources
    {
        /// <summary>A prefab that the host registered under the path, else a text file from the
        /// Resources folder beside the game's assembly.</summary>
        public static Object Load(string path)
        {
            if (Engine.assets.TryGetValue(path, out Object asset))
                return asset;
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        /// <summary>The prefabs registered in the folder, in the order they were registered.</summary>
        public static Object[] LoadAll(string path)
        {
            return Engine.assets.Where(a => a.Key.StartsWith(path + "/")).Select(a => a.Value).ToArray();
        }
    }

    public static class Application
    {
        /// <summary>The MAGICARROW_DATA_PATH setting, else a folder in the user's local data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("MAGICARROW_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MagicArrow");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(string name)
        {
            Engine.sceneToLoad = name;
        }

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName; }
        }

        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription; }
        }
    }

    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static ScreenOrientation orientation { get; set; }
    }

    /// <summary>No mouse here: the host feeds one touch for one frame.</summary>
    public static class Input
    {
        private static Touch? touch;

        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static int touchCount { get { return touch.HasValue ? 1 : 0; } }

        public static bool GetMouseButtonUp(int button)
        {
            return false;
        }

        public static Touch GetTouch(int index)
        {
            return touch.Value;
        }

        /// <summary>Host: a tap, a touch at this screen position that ends during the next frame.</summary>
        public static void Feed(Vector2 screenPosition)
        {
            touch = new Touch { position = screenPosition, phase = TouchPhase.Ended };
        }

        internal static void Clear()
        {
            touch = null;
        }
    }

    /// <summary>An orthographic camera looking down the z axis.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                return Engine.sceneObjects.Where(o => !o.destroyed && o.activeInHierarchy && o.tag == "MainCamera")
                    .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        private Vector3 HalfView
        {
            get { return new Vector3(orthographicSize * Screen.width / Screen.height, orthographicSize, 1f); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 normalized = new Vector3(position.x / Screen.width * 2 - 1, position.y / Screen.height * 2 - 1, 0);
            return transform.position + Vector3.Scale(normalized, HalfView) + new Vector3(0, 0, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 normalized = Vector3.Divide(position - transform.position, HalfView);
            return new Vector3((normalized.x + 1) / 2 * Screen.width, (normalized.y + 1) / 2 * Screen.height, position.z - transform.position.z);
        }
    }

    /// <summary>A real HTTP POST, finished before the constructor returns.</summary>
    public class WWW
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = new ByteArrayContent(postData) };
            foreach (var header in headers)
            {
                if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
                    request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            try
            {
                using (HttpResponseMessage response = client.Send(request))
                using (var reader = new StreamReader(response.Content.ReadAsStream()))
                {
                    text = reader.ReadToEnd();
                    // The status line as the engine reports it, e.g. "401 Unauthorized\r".
                    if (!response.IsSuccessStatusCode)
                        error = string.Format("{0} {1}\r", (int)response.StatusCode, response.ReasonPhrase);
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            isDone = true;
        }

        public string text { get; private set; } = "";
        public string error { get; private set; }
        public bool isDone { get; private set; }
    }
}
