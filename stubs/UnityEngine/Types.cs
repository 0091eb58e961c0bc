// Stand-in for the Unity engine: the value types, assets, files, prefs, JSON and web access that the scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public static readonly Vector3 one = new Vector3 { x = 1, y = 1, z = 1 };

        public static Vector3 operator *(Vector3 v, float f)
        {
            return new Vector3 { x = v.x * f, y = v.y * f, z = v.z * f };
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class Texture2D : Object
    {
        public int width, height;
        byte[] png;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// Takes PNG bytes; its size is read from the PNG header. Nothing is decoded: no renderer draws here.
        public bool LoadImage(byte[] data)
        {
            // Any data of 24 bytes or more is accepted and sized as a PNG, where Unity also
            // decodes JPG and returns false for data it cannot decode.
            if (data.Length < 24)
            {
                return false;
            }
            png = data;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }

        /// <summary>
        /// Does nothing, where Unity uploads the texture's pixels to the graphics card.
        /// </summary>
        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            // Gives back the bytes last loaded, or null if none were, where Unity encodes the
            // texture's pixels as a new PNG.
            return png;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // rect and pivot are ignored, where Unity uses them to cut and anchor the sprite.
            return new Sprite { texture = texture };
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine(exception);
        }
    }

    public static class Application
    {
        static string path = Environment.GetEnvironmentVariable("IPTV_DATA") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "IptvClient");

        /// Where the app keeps its files: $IPTV_DATA, else the user's local data folder. The host may point it elsewhere.
        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(path).FullName; }
            set { path = value; }
        }
    }

    /// Kept in a file under persistentDataPath, so that they last across starts.
    public static class PlayerPrefs
    {
        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Dictionary<string, int> Load()
        {
            return File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath)) : new Dictionary<string, int>();
        }

        public static int GetInt(string key)
        {
            return Load().GetValueOrDefault(key);
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Load();
            prefs[key] = value;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
        }
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    /// A real HTTP GET, started when it is made; a coroutine that yields it waits until it is done.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        // What the engine hands back for a download that is no picture: a small blank 8x8 stand-in
        static readonly byte[] noPicture = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAgAAAAICAAAAADhZOFXAAAADklEQVR42mP4DwUMlDEA98A/wa9cD80AAAAASUVORK5CYII=");
        readonly Task<HttpResponseMessage> request;
        byte[] body;

        public WWW(string url)
        {
            request = Task.Run(() => client.GetAsync(url));
        }

        public override bool keepWaiting
        {
            get { return !request.IsCompleted; }
        }

        public string error
        {
            get
            {
                if (request.IsFaulted)
                {
                    return request.Exception.GetBaseException().Message;
                }
                return request.Result.IsSuccessStatusCode ? null : (int)request.Result.StatusCode + " " + request.Result.ReasonPhrase;
            }
        }

        public byte[] bytes
        {
            get { return body ??= request.IsFaulted ? new byte[0] : request.Result.Content.ReadAsByteArrayAsync().Result; }
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(bytes); }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D texture = new Texture2D(2, 2);
                if (!texture.LoadImage(bytes))
                {
                    texture.LoadImage(noPicture);
                }
                return texture;
            }
        }

        public void Dispose()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextArea : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class Header : Attribute
    {
        /// <summary>
        /// The heading text is dropped, where Unity shows it above the field in the Inspector.
        /// </summary>
        public Header(string header)
        {
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action call)
        {
            listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke()
        {
            listeners.ForEach(call => call());
        }

        internal UnityEvent Copy()
        {
            UnityEvent copy = new UnityEvent();
            copy.listeners.AddRange(listeners);
            return copy;
        }
    }
}

namespace UnityEngine.Networking
{
    /// Only so that the scripts' `using UnityEngine.Networking` compiles: they call nothing in it.
    public class UnityWebRequest
    {
    }
}
