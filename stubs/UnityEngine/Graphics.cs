// Stand-in for Unity's engine: assets and rendering/animation/audio components (Sprite, Texture2D, Material, Renderer, Camera, Canvas, Animator, Animation, ParticleSystem, AudioSource, AudioClip, TextAsset, ScriptableObject).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum FilterMode
    {
        Point,
        Bilinear,
        Trilinear
    }

    public class Texture : Object
    {
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        internal byte[] imageBytes;

        internal Texture2D() : this(2, 2) { }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Reads only the width and height from a PNG header and keeps the bytes as given. Anything
        /// else, including null or non-image data, still returns true and leaves the size
        /// unchanged, whereas Unity decodes the pixels and returns false for data it cannot load.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            imageBytes = data;
            if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            }
            return true;
        }

        // The loaded image as it came, or a transparent PNG of the texture's size.
        public byte[] EncodeToPNG()
        {
            if (imageBytes != null) return (byte[])imageBytes.Clone();
            int w = Math.Max(1, width), h = Math.Max(1, height);
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            byte[] ihdr = new byte[13];
            PutInt(ihdr, 0, w);
            PutInt(ihdr, 4, h);
            ihdr[8] = 8;
            ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + w * 4];
                for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
            }
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void PutInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            PutInt(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= i < 8 ? head[i] : data[i - 8];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            byte[] tail = new byte[4];
            PutInt(tail, 0, (int)~crc);
            s.Write(tail, 0, 4);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; set; }
        public Rect rect { get; set; }
        public Vector2 pivot { get; set; }
        public float pixelsPerUnit { get; set; } = 100f;

        internal Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite s = new Sprite();
            s.texture = texture;
            s.rect = rect;
            s.pivot = pivot;
            s.pixelsPerUnit = pixelsPerUnit;
            return s;
        }
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;

        internal Material() { }
    }

    public class TextAsset : Object
    {
        string content = "";

        public TextAsset() { }

        public TextAsset(string text)
        {
            content = text ?? "";
        }

        public string text
        {
            get { return content; }
        }

        public override string ToString()
        {
            return content;
        }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject o = (ScriptableObject)Activator.CreateInstance(type, true);
            o.name = "";
            return o;
        }
    }

    public class AudioClip : Object
    {
        internal AudioClip() { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class Camera : Behaviour
    {
        public float aspect { get; set; } = 16f / 9f;
        public float orthographicSize { get; set; } = 5f;

        /// <summary>
        /// Picks a camera by the object name "Main Camera" and otherwise falls back to the first
        /// enabled camera on an active object. Unity instead looks for an enabled camera tagged
        /// MainCamera and gives null when there is none.
        /// </summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in Engine.LiveObjects())
                {
                    if (go.hidden || !go.activeInHierarchy) continue;
                    Camera c = go.GetComponent<Camera>();
                    if ((object)c == null || !c.enabled) continue;
                    if (go.name == "Main Camera") return c;
                    if ((object)first == null) first = c;
                }
                return first;
            }
        }

        // Screen pixels map one to one onto world units here.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class Animator : Behaviour
    {
        public string state { get; private set; } = "";
        public int layer { get; private set; }
        public float normalizedTime { get; private set; }
        public Dictionary<string, bool> bools { get; } = new Dictionary<string, bool>();
        public Dictionary<string, int> integers { get; } = new Dictionary<string, int>();

        /// <summary>
        /// Only records the state, layer and time for later reading, unlike Unity, which starts
        /// playing that state.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            this.layer = layer;
            this.normalizedTime = normalizedTime;
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }
    }

    public class AnimationState
    {
        public string name { get; set; }
        public float time { get; set; }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public Dictionary<string, AnimationState> states { get; } = new Dictionary<string, AnimationState>();

        /// <summary>
        /// A name with no state yet creates and stores a new one, so this never gives null, while
        /// Unity gives null for a clip the component does not hold.
        /// </summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!states.TryGetValue(name, out s))
                {
                    s = new AnimationState();
                    s.name = name;
                    states[name] = s;
                }
                return s;
            }
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public float startDelay { get; set; }
        public int clearCount { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void Clear()
        {
            clearCount++;
        }
    }
}
