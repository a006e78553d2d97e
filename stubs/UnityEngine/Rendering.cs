// Stand-in for the Unity engine (renderers, materials, meshes, animation, audio, cursor, GUITexture, flares): plain, only what src/ uses; see README.
// Nothing is drawn or heard: the state that scripts set and read is kept, with Unity's documented behaviour.
using System;

namespace UnityEngine
{
    // A renderer: its own `enabled` (Renderer is a Component, not a Behaviour), a per-renderer material, world bounds.
    public class Renderer : Component
    {
        private Material m_matShared;
        [NonSerialized] private bool m_bInstanced;     // true when m_matShared is this renderer's own copy (a clone makes its own)

        public bool enabled { get; set; } = true;

        // The shared material (no copy made).
        public Material sharedMaterial
        {
            get { return m_matShared; }
            set { m_matShared = value; m_bInstanced = false; }
        }

        // As Unity: the first access copies the shared material into one owned by this renderer.
        // With no material at all, a default white one is made (as Unity's default material).
        public Material material
        {
            get
            {
                if (!m_bInstanced)
                {
                    if (m_matShared != null)
                    {
                        m_matShared = new Material(m_matShared);
                        m_matShared.name += " (Instance)";
                    }
                    else
                    {
                        m_matShared = new Material(Shader.Find("Standard"));
                        m_matShared.name = "Default-Material (Instance)";
                    }
                    m_bInstanced = true;
                }
                return m_matShared;
            }
            set { m_matShared = value; m_bInstanced = false; }
        }

        // World bounds: the 8 corners of the mesh bounds (a unit cube when no mesh) through the transform.
        public Bounds bounds
        {
            get
            {
                Vector3 v3fCenter = Vector3.zero;
                Vector3 v3fExtents = new Vector3(0.5f, 0.5f, 0.5f);
                MeshFilter mf = GetComponent<MeshFilter>();
                if (mf != null && mf.sharedMesh != null)
                {
                    v3fCenter = mf.sharedMesh.bounds.center;
                    v3fExtents = mf.sharedMesh.bounds.extents;
                }
                return transform.WorldBounds(v3fCenter, v3fExtents);
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    // Only compared by type in src/.
    public class TrailRenderer : Renderer
    {
    }

    // Keeps its positions (Unity's default: 2 positions, (0,0,0) and (0,0,1)).
    public class LineRenderer : Renderer
    {
        private Vector3[] m_av3fPositions = { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 1f) };

        public int positionCount
        {
            get { return m_av3fPositions.Length; }
            set { Array.Resize(ref m_av3fPositions, Math.Max(0, value)); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_av3fPositions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            m_av3fPositions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            if (index < 0 || index >= m_av3fPositions.Length)
            {
                Debug.LogError("LineRenderer.GetPosition index out of bounds!");
                return Vector3.zero;
            }
            return m_av3fPositions[index];
        }
    }

    // A mesh: only its local bounds (a new mesh has empty bounds, as in Unity).
    public class Mesh : Object
    {
        public Bounds bounds { get; set; }
    }

    public sealed class MeshFilter : Component
    {
        private Mesh m_meshShared;
        [NonSerialized] private bool m_bInstanced;

        public Mesh sharedMesh
        {
            get { return m_meshShared; }
            set { m_meshShared = value; m_bInstanced = false; }
        }

        // As Unity: copied on first access; a new empty mesh when none is assigned.
        public Mesh mesh
        {
            get
            {
                if (!m_bInstanced)
                {
                    Mesh meshNew = new Mesh();
                    if (m_meshShared != null)
                    {
                        meshNew.bounds = m_meshShared.bounds;
                        meshNew.name = m_meshShared.name + " Instance";
                    }
                    m_meshShared = meshNew;
                    m_bInstanced = true;
                }
                return m_meshShared;
            }
            set { m_meshShared = value; m_bInstanced = false; }
        }
    }

    public class Shader : Object
    {
        // No shader is compiled: Find gives a shader object of that name.
        public static Shader Find(string name)
        {
            Shader sh = new Shader();
            sh.name = name;
            return sh;
        }
    }

    public class Material : Object
    {
        public Shader shader { get; set; }
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        // Copy of a material.
        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            name = source.name;
        }
    }

    public class AnimationClip : Object
    {
    }

    // Keeps which clip plays (no animation is sampled).
    public sealed class Animation : Behaviour
    {
        [NonSerialized] private bool m_bPlaying;

        public AnimationClip clip { get; set; }
        public bool isPlaying { get { return m_bPlaying && clip != null; } }

        // Plays the default clip; false when there is none.
        public bool Play()
        {
            m_bPlaying = clip != null;
            return m_bPlaying;
        }

        public void Stop()
        {
            m_bPlaying = false;
        }
    }

    public sealed class AudioClip : Object
    {
        // Length in seconds.
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip ac = new AudioClip();
            ac.name = name;
            ac.length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return ac;
        }

        // For a movie's sound track: length unknown, plays until stopped.
        internal static AudioClip CreateEndless(string name)
        {
            AudioClip ac = new AudioClip();
            ac.name = name;
            ac.length = float.PositiveInfinity;
            return ac;
        }
    }

    // Keeps what plays; a clip stops by itself after its length (time: Time.realtimeSinceStartup).
    public sealed class AudioSource : Behaviour
    {
        [NonSerialized] private bool m_bPlaying;
        [NonSerialized] private float m_fStartTime;

        public AudioClip clip { get; set; }

        public bool isPlaying
        {
            get { return m_bPlaying && clip != null && Time.realtimeSinceStartup - m_fStartTime < clip.length; }
        }

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            m_fStartTime = Time.realtimeSinceStartup;
            m_bPlaying = clip != null;
        }

        public void Stop()
        {
            m_bPlaying = false;
        }
    }

    public sealed class AudioListener : Behaviour
    {
    }

    public static class RenderSettings
    {
        // Unity's default ambient sky colour.
        public static Color ambientSkyColor { get; set; } = new Color(0.212f, 0.227f, 0.259f, 1f);
    }

    public enum CursorMode
    {
        Auto,
        ForceSoftware
    }

    public static class Cursor
    {
        // Host-facing (not Unity API): the cursor last set; null texture = the system cursor.
        public static Texture2D currentTexture { get; private set; }
        public static Vector2 currentHotspot { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            currentTexture = texture;
            currentHotspot = hotspot;
        }
    }

    // A 2D picture placed on the screen by pixelInset (Unity's default colour: half grey, half alpha).
    public sealed class GUITexture : Behaviour
    {
        public Texture texture { get; set; }
        public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset { get; set; }
    }

    public sealed class LensFlare : Behaviour
    {
    }

    // Only compared by type in src/.
    public sealed class Flare : Object
    {
    }

    public sealed class FlareLayer : Behaviour
    {
    }

    public sealed class GUILayer : Behaviour
    {
    }
}
