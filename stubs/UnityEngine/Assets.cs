// Stand-in for the Unity engine (textures, movie textures, WWW, Resources): plain, only what src/ uses; see README.
// Pictures are decoded with StbImageSharp; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using StbImageSharp;

namespace UnityEngine
{
    public class Texture : Object
    {
        protected int m_iWidth;
        protected int m_iHeight;

        public virtual int width { get { return m_iWidth; } }
        public virtual int height { get { return m_iHeight; } }
    }

    // Pixels kept as Unity does: rows bottom-up, GetPixel(0, 0) is the bottom-left pixel.
    public sealed class Texture2D : Texture
    {
        private Color[] m_acolPixels;

        public Texture2D(int width, int height)
        {
            Resize(width, height);
        }

        private void Resize(int _iWidth, int _iHeight)
        {
            m_iWidth = Math.Max(1, _iWidth);
            m_iHeight = Math.Max(1, _iHeight);
            m_acolPixels = new Color[m_iWidth * m_iHeight];
        }

        // Coordinates wrap (Unity's default wrap mode: repeat).
        private int Index(int x, int y)
        {
            x = ((x % m_iWidth) + m_iWidth) % m_iWidth;
            y = ((y % m_iHeight) + m_iHeight) % m_iHeight;
            return y * m_iWidth + x;
        }

        public void SetPixel(int x, int y, Color color)
        {
            m_acolPixels[Index(x, y)] = color;
        }

        public Color GetPixel(int x, int y)
        {
            return m_acolPixels[Index(x, y)];
        }

        // Uploads to the GPU in Unity: nothing to do here.
        public void Apply()
        {
        }

        // Decodes a PNG or JPG into this texture (resized to the picture). On bad data: false, and the
        // texture becomes Unity's small 8x8 "missing picture" (red here).
        public bool LoadImage(byte[] data)
        {
            ImageResult img = null;
            try
            {
                if (data != null && data.Length > 0)
                {
                    img = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
                }
            }
            catch (Exception)
            {
                img = null;
            }
            if (img == null)
            {
                Resize(8, 8);
                for (int i = 0; i < m_acolPixels.Length; i++)
                {
                    m_acolPixels[i] = new Color(1f, 0f, 0f, 1f);
                }
                return false;
            }
            Resize(img.Width, img.Height);
            byte[] ab = img.Data;
            for (int y = 0; y < img.Height; y++)
            {
                int iRow = img.Height - 1 - y;     // picture rows are top-down
                for (int x = 0; x < img.Width; x++)
                {
                    int k = (iRow * img.Width + x) * 4;
                    m_acolPixels[y * img.Width + x] = new Color(ab[k] / 255f, ab[k + 1] / 255f, ab[k + 2] / 255f, ab[k + 3] / 255f);
                }
            }
            return true;
        }
    }

    // A video (nothing decoded). Its size comes from the file's Ogg Theora header when there is one,
    // else 640x360; its length is unknown, so it plays until stopped. A missing file never gets ready to play.
    public sealed class MovieTexture : Texture
    {
        private readonly bool m_bReady;
        private bool m_bPlaying;

        internal MovieTexture(string _strName, byte[] _abData, bool _bReady)
        {
            name = _strName;
            m_bReady = _bReady;
            audioClip = AudioClip.CreateEndless(_strName);
            m_iWidth = 640;
            m_iHeight = 360;
            ReadTheoraSize(_abData);
        }

        public bool isPlaying { get { return m_bPlaying; } }
        public AudioClip audioClip { get; private set; }

        public void Play()
        {
            m_bPlaying = m_bReady;
        }

        public void Stop()
        {
            m_bPlaying = false;
        }

        // Theora identification header: 0x80 "theora", version (3 bytes), frame size in macroblocks
        // (2 x 16 bits), picture width and height (2 x 24 bits, big-endian).
        private void ReadTheoraSize(byte[] _ab)
        {
            if (_ab == null)
            {
                return;
            }
            byte[] abMagic = { 0x80, (byte)'t', (byte)'h', (byte)'e', (byte)'o', (byte)'r', (byte)'a' };
            int iAt = _ab.AsSpan().IndexOf(abMagic);
            if (iAt < 0 || iAt + 20 > _ab.Length)
            {
                return;
            }
            int w = (_ab[iAt + 14] << 16) | (_ab[iAt + 15] << 8) | _ab[iAt + 16];
            int h = (_ab[iAt + 17] << 16) | (_ab[iAt + 18] << 8) | _ab[iAt + 19];
            if (w > 0 && h > 0)
            {
                m_iWidth = w;
                m_iHeight = h;
            }
        }
    }

    // Reads `file://` URLs (or plain paths) from disk; done on the frame after it was made.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly int m_iFrame;
        private readonly string m_strPath;
        private byte[] m_abData;
        private MovieTexture m_movie;

        public WWW(string url)
        {
            m_iFrame = Time.frameCount;
            m_strPath = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : url;
            try
            {
                m_abData = File.ReadAllBytes(m_strPath);
            }
            catch (Exception)
            {
                m_abData = new byte[0];
                error = "Couldn't open file " + m_strPath;
            }
        }

        // A message when the file can't be read, else null.
        public string error { get; private set; }
        public bool isDone { get { return Time.frameCount > m_iFrame; } }
        public override bool keepWaiting { get { return !isDone; } }

        public byte[] bytes
        {
            get
            {
                CheckDone();
                return m_abData ?? new byte[0];
            }
        }

        // UTF-8 text (a byte order mark is left out).
        public string text
        {
            get
            {
                byte[] ab = bytes;
                int iSkip = ab.Length >= 3 && ab[0] == 0xEF && ab[1] == 0xBB && ab[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(ab, iSkip, ab.Length - iSkip);
            }
        }

        // A new texture decoded from the data at each access, as Unity.
        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(2, 2);
                tex.LoadImage(bytes);
                return tex;
            }
        }

        // The movie can be taken before the download ends (it gets ready to play when the file is read).
        public MovieTexture movie
        {
            get
            {
                if (m_movie == null)
                {
                    m_movie = new MovieTexture(Path.GetFileNameWithoutExtension(m_strPath), m_abData, error == null);
                }
                return m_movie;
            }
        }

        public void Dispose()
        {
            m_abData = null;
        }

        private void CheckDone()
        {
            if (!isDone)
            {
                throw new UnityException("WWW is not ready downloading yet");
            }
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
    }

    // Loads pictures from Application.dataPath + "/Resources/" + path + ".png" (or .jpg); the same
    // object for the same path until UnloadUnusedAssets.
    public static class Resources
    {
        private static readonly Dictionary<string, Texture2D> ms_dicLoaded = new Dictionary<string, Texture2D>();

        public static T Load<T>(string path) where T : Object
        {
            if (!typeof(T).IsAssignableFrom(typeof(Texture2D)))
            {
                return null;
            }
            Texture2D tex;
            if (ms_dicLoaded.TryGetValue(path, out tex) && tex != null)
            {
                return (T)(Object)tex;
            }
            foreach (string strExt in new[] { ".png", ".jpg", ".jpeg" })
            {
                string strFile = Application.dataPath + "/Resources/" + path + strExt;
                if (File.Exists(strFile))
                {
                    tex = new Texture2D(2, 2);
                    tex.LoadImage(File.ReadAllBytes(strFile));
                    tex.name = Path.GetFileNameWithoutExtension(strFile);
                    ms_dicLoaded[path] = tex;
                    return (T)(Object)tex;
                }
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            ms_dicLoaded.Clear();
            return new AsyncOperation();
        }
    }
}
