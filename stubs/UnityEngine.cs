// A plain stand-in for the Unity engine, which cannot be had here: only the members
// that the scripts in src/ and the example call, doing what the engine does for them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class MonoBehaviour
    {
        /// <summary>
        /// Runs the whole coroutine at once, blocking the caller and sleeping on each
        /// WaitForSeconds, unlike Unity, which returns at once and resumes the coroutine across
        /// frames.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
                if (routine.Current is WaitForSeconds wait)
                {
                    Thread.Sleep((int)(wait.seconds * 1000));
                }
            }
        }
    }

    public class GameObject
    {
        readonly List<MonoBehaviour> components = new List<MonoBehaviour>();

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T();
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour component in components)
            {
                MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                try
                {
                    method?.Invoke(component, null);
                }
                catch (TargetInvocationException e)
                {
                    Console.Error.WriteLine(e.InnerException);
                }
            }
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Does nothing here, unlike Unity, which changes the screen resolution.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { }
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Gives the current directory, unlike Unity, which gives the game's data folder.
        /// </summary>
        public static string dataPath => Directory.GetCurrentDirectory();

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static T FromJson<T>(string json)
        {
            object obj = RuntimeHelpers.GetUninitializedObject(typeof(T));
            try
            {
                JsonConvert.PopulateObject(json, obj);
            }
            catch (JsonException e)
            {
                throw new ArgumentException(e.Message);
            }
            return (T)obj;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Button : MonoBehaviour
    {
        public bool enabled = true;
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { Success, ConnectionError }

        static readonly HttpClient client = new HttpClient();
        readonly string url;
        public DownloadHandlerFile downloadHandler;
        public Result result;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
        }

        /// <summary>
        /// Finishes the whole download before returning, unlike Unity, which returns an
        /// asynchronous operation at once.
        /// </summary>
        public UnityWebRequest SendWebRequest()
        {
            try
            {
                Uri uri = new Uri(url);
                byte[] body = uri.IsFile ? File.ReadAllBytes(uri.LocalPath) : client.GetByteArrayAsync(uri).Result;
                File.WriteAllBytes(downloadHandler.path, body);
                result = Result.Success;
            }
            catch (Exception)
            {
                result = Result.ConnectionError;
            }
            return this;
        }

        public void Dispose() { } // the stand-in holds nothing to release
    }

    public class DownloadHandlerFile
    {
        public readonly string path;

        public DownloadHandlerFile(string path)
        {
            this.path = path;
        }
    }
}
