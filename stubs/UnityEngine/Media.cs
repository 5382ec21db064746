// Engine stand-in (UnityEngine): audio, plain rendering, particles, animators, textures, WWW and scenes. Nothing is
// drawn or heard: what a player would see or hear is one Debug line each.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; }
        internal AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1, pitch = 1;
        bool m_Playing;
        float m_Start;

        public bool isPlaying => m_Playing && clip != null && (loop || Time.time < m_Start + clip.length);

        /// <summary>
        /// Only records the start time and logs the clip name; Unity's AudioSource.Play outputs the
        /// clip's sound.
        /// </summary>
        public void Play()
        {
            m_Playing = true;
            m_Start = Time.time;
            Debug.Log("Audio play " + clip.name + (loop ? " (loop)" : ""));
        }
        public void Stop()
        {
            if (isPlaying) Debug.Log("Audio stop " + clip.name);
            m_Playing = false;
        }
        /// <summary>
        /// Logs only, ignoring volumeScale and leaving isPlaying unchanged; Unity plays the clip
        /// once at the scaled volume.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1) => Debug.Log("Audio play " + oneShot.name);
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, whereas Unity's Shader.Find returns null for a shader
        /// it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; name = shader?.name; }
        public void SetFloat(string property, float value) => m_Floats[property] = value;
        public float GetFloat(string property) => m_Floats.TryGetValue(property, out float v) ? v : 0;
    }

    public class Mesh : Object { }
    public class MeshFilter : Component { public Mesh mesh; }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Renderer : Behaviour
    {
        public Material sharedMaterial;
        public int sortingOrder;
        public bool isVisible { get; private set; }

        /// <summary>OnBecameVisible goes to a renderer's object on the frame its position comes into the main camera's view.</summary>
        internal static void CheckVisible()
        {
            Camera cam = Camera.main;
            if (cam == null) return;
            foreach (Renderer r in Object.FindObjectsOfType<Renderer>())
            {
                Vector3 s = cam.WorldToScreenPoint(r.transform.position);
                bool seen = r.enabled && s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height;
                if (seen && !r.isVisible) EngineLoop.Send(r.gameObject, "OnBecameVisible", null);
                r.isVisible = seen;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[0];
        public float startWidth, endWidth;
        public Color startColor = Color.white, endColor = Color.white;
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetVertexCount(int count) => Array.Resize(ref m_Positions, count);
        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => Play(true);
        /// <summary>
        /// withChildren is ignored and nothing is emitted; Unity's Play also starts child systems
        /// when it is true.
        /// </summary>
        public void Play(bool withChildren) => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Animator : Behaviour
    {
        public void Play(string stateName) => Play(stateName, -1, 0);
        /// <summary>
        /// Layer and normalizedTime are ignored and no animation state changes; only a log line is
        /// written.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) => Debug.Log("Animator " + name + " plays " + stateName);
    }

    /// <summary>A real HTTP GET through HttpClient, so the standard proxy setting (http_proxy) applies.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static HttpClient s_Client;
        readonly Task m_Task;
        byte[] m_Bytes = new byte[0];
        string m_Error;

        public WWW(string url)
        {
            this.url = url;
            if (s_Client == null) s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
            m_Task = Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage r = await s_Client.GetAsync(url);
                    m_Bytes = await r.Content.ReadAsByteArrayAsync();
                    if (!r.IsSuccessStatusCode) m_Error = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
                catch (Exception e) { m_Error = e.Message; }
            });
        }

        public string url { get; }
        public ThreadPriority threadPriority { get; set; }
        public bool isDone => m_Task.IsCompleted;
        /// <summary>The frame waits for the download, as on a fast network.</summary>
        public override bool keepWaiting => !m_Task.Wait(TimeSpan.FromSeconds(10));
        public string error { get { m_Task.Wait(); return m_Error; } }
        public byte[] bytes { get { m_Task.Wait(); return m_Bytes; } }
        public string text => Encoding.UTF8.GetString(bytes);
        public Texture2D texture
        {
            get
            {
                var image = StbImageSharp.ImageResult.FromMemory(bytes);
                return new Texture2D(image.Width, image.Height) { name = url };
            }
        }
        public void Dispose() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        static string s_Active, s_Pending;
        static AsyncOperation s_PendingOp;

        /// <summary>Host-side: builds the objects a scene's file would hold.</summary>
        public static void Register(string name, Action build) => s_Builders[name] = build;

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            s_Pending = sceneName;
            return s_PendingOp = new AsyncOperation();
        }
        public static Scene GetActiveScene() => new Scene { name = s_Active };

        /// <summary>Loads what was asked for last frame: every object not kept goes, then the scene's builder runs.</summary>
        internal static void LoadPending()
        {
            if (s_Pending == null) return;
            string name = s_Builders.Keys.FirstOrDefault(k => string.Equals(k, s_Pending, StringComparison.OrdinalIgnoreCase)) ?? s_Pending;
            s_Pending = null;
            foreach (GameObject go in EngineLoop.s_Objects.Where(g => g.transform.parent is null && !g.m_Keep).ToList())
                EngineLoop.DestroyNow(go);
            s_Active = name;
            // A name with no registered builder still becomes the active scene, left empty,
            // whereas Unity refuses to load a scene that is not in the build.
            if (s_Builders.TryGetValue(name, out Action build)) build();
            s_PendingOp.isDone = true;
            Debug.Log("Scene loaded " + name);
        }

        internal static void Clear() { s_Active = s_Pending = null; }
    }
}
