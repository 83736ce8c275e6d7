// Stands in for the Unity engine: assets, audio, the web request, and what draws. What draws holds its
// values only; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public enum FilterMode { Point }
    public enum TextureWrapMode { Clamp }

    // Sized from its PNG header.
    public class Texture2D : Object
    {
        internal int width, height;
        public FilterMode filterMode;
        public TextureWrapMode wrapMode;
        public float mipMapBias;

        public Texture2D(byte[] png)
        {
            width = png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19];
            height = png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23];
        }
    }

    public class Sprite : Object
    {
        Texture2D texture;
        Rect rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture, rect = rect };
    }

    // A clip has a length in seconds and no audio data.
    public class AudioClip : Object
    {
        public float length;
    }

    // Plays in real time: a clip that does not loop stops once its length has passed.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        bool playing;
        float startedAt;

        public void Play() => (playing, startedAt) = (clip != null, Time.unscaledTime);
        public void Stop() => playing = false;
        public bool isPlaying => playing && (loop || Time.unscaledTime - startedAt < clip.length);
    }

    // A real HTTP GET; a failed request leaves the text empty and gives its error. A coroutine that
    // yields it resumes on the next frame, which waits for the request to be done, so that frames run
    // faster than real time never outpace it.
    public class WWW
    {
        readonly Task<(string text, string error)> request;
        public WWW(string url) => request = Get(url);
        internal void Wait() => request.Wait();
        public string text => request.Result.text;
        public string error => request.Result.error;
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);

        static async Task<(string, string)> Get(string url)
        {
            try
            {
                using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
                return (await client.GetStringAsync(url), null);
            }
            catch (Exception e)
            {
                return ("", e.Message);
            }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => Engine.Components<Camera>().FirstOrDefault();
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class Grid : Component { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        Dictionary<string, object> parameters;
        public void SetBool(string name, bool value) => (parameters ??= new Dictionary<string, object>())[name] = value;
        public void SetInteger(string name, int value) => (parameters ??= new Dictionary<string, object>())[name] = value;
        public void Update(float deltaTime) { }
    }
}
