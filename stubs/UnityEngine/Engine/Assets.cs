// Stand-in of UnityEngine's asset and media classes (textures, sprites, audio, animation, fonts, bundles): plain state holders.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        byte[] data;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // Keeps the bytes and reads the picture's size from a PNG or JPEG header.
        public bool LoadImage(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0) return false;
            data = bytes;
            if (bytes.Length >= 24 && bytes[0] == 0x89 && bytes[1] == (byte)'P')
            {
                width = BigEndian(bytes, 16); height = BigEndian(bytes, 20);
                return true;
            }
            for (int i = 2; bytes.Length > 1 && bytes[0] == 0xFF && bytes[1] == 0xD8 && i + 9 < bytes.Length;)
            {
                if (bytes[i] != 0xFF) break;
                byte marker = bytes[i + 1];
                int len = (bytes[i + 2] << 8) | bytes[i + 3];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    height = (bytes[i + 5] << 8) | bytes[i + 6];
                    width = (bytes[i + 7] << 8) | bytes[i + 8];
                    return true;
                }
                i += 2 + len;
            }
            width = height = 8; // not a picture Unity can read: Unity shows its 8x8 "missing" texture
            return false;
        }
        static int BigEndian(byte[] b, int i) => (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null) { Debug.LogError("Sprite.Create: texture is null"); return null; }
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture.name };
        }
        internal static Sprite Placeholder(string name)
        {
            var tex = new Texture2D(100, 100) { name = name };
            return new Sprite { texture = tex, rect = new Rect(0, 0, 100, 100), pivot = new Vector2(50, 50), name = name };
        }
    }

    public sealed class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text => Encoding.UTF8.GetString(data);
        public byte[] bytes => data;
        public override string ToString() => text;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Material() { }
        public Material(Material source) { color = source.color; foreach (var kv in source.textures) textures[kv.Key] = kv.Value; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) => textures.TryGetValue(name, out var t) ? t : null;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
        /// <summary>
        /// Returns the shared material itself, so a change shows on every renderer sharing it;
        /// Unity's material gives this renderer its own copy.
        /// </summary>
        public Material material { get { return sharedMaterial ?? (sharedMaterial = new Material()); } set { sharedMaterial = value; } }
    }
    public class Collider2D : Behaviour
    {
        // No physics: the point is tested against the object's rectangle.
        public virtual bool OverlapPoint(Vector2 point)
        {
            var rt = transform as RectTransform;
            if (rt == null) return false;
            Vector3 local = rt.InverseTransformPoint(point);
            return rt.rect.Contains((Vector2)local);
        }
    }
    public class PolygonCollider2D : Collider2D
    {
    }
    public sealed class Camera : Behaviour
    {
        public static Camera main { get; set; }
        // Plain composition: screen pixels are world units.
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, MPEG = 13, OGGVORBIS = 14, WAV = 20 }

    public sealed class AudioClip : Object
    {
        public float length { get; set; }
        [Obsolete("use loadState")]
        public bool isReadyToPlay => true;
    }

    // Playing advances `time` with the frames; it stops at the clip's end unless it loops.
    public sealed class AudioSource : Behaviour
    {
        float playTime;
        bool playing;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null) return false;
                float t = Time.time - playTime;
                if (t < 0) return true;
                if (!loop && t >= clip.length) playing = false;
                return playing;
            }
        }
        public float time
        {
            get { if (clip == null || !playing) return pausedAt; float t = Math.Max(0f, Time.time - playTime); return loop && clip.length > 0 ? t % clip.length : Math.Min(t, clip.length); }
            set { pausedAt = value; if (playing) playTime = Time.time - value; }
        }
        float pausedAt;
        public void Play() { playing = true; playTime = Time.time - pausedAt; pausedAt = 0f; }
        public void PlayDelayed(float delay) { playing = true; playTime = Time.time + delay; pausedAt = 0f; }
        public void Stop() { playing = false; pausedAt = 0f; }
        public void Pause() { if (playing) { pausedAt = time; playing = false; } }
    }

    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        internal string state;
        internal float startTime;
        public float normalizedTime => Time.time - startTime; // one second per cycle: no clips in the stand-in
    }

    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        AnimatorStateInfo current;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        /// <summary>
        /// Stays set, because nothing consumes it here; Unity resets a trigger once a transition
        /// uses it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0f);
        public void Play(string stateName, int layer, float normalizedTime) { current = new AnimatorStateInfo { state = stateName, startTime = Time.time - normalizedTime }; }
        /// <summary>
        /// Switches at once with no blend, whereas Unity fades over the given duration.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration) => Play(stateName);
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) => Play(stateName, layer);
        [Obsolete] public void StopPlayback() { }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => current;
    }

    public sealed class AnimationState
    {
        public string name { get; internal set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float length { get; set; } = 1f;
        public bool enabled { get; set; }
        public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
    }

    public sealed class Animation : Behaviour, System.Collections.IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public bool isPlaying { get; private set; }
        public AnimationState this[string name]
        {
            get
            {
                // An unknown name creates a new state here; Unity's indexer returns null for a
                // clip the component does not have.
                if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState { name = name };
                return s;
            }
        }
        public bool Play() => Play("");
        public bool Play(string animation)
        {
            foreach (var s in states.Values) s.enabled = false;
            var st = this[animation];
            // Always rewinds to 0, whereas Unity does not rewind an animation that is already
            // playing.
            st.enabled = true; st.time = 0f;
            // Stays true until Stop() is called, since time never advances here; Unity clears
            // isPlaying when a non-looping clip ends.
            isPlaying = true;
            return true;
        }
        public void Stop() { isPlaying = false; foreach (var s in states.Values) { s.enabled = false; s.time = 0f; } }
        public void Stop(string name) { if (states.TryGetValue(name, out var s)) { s.enabled = false; s.time = 0f; } }
        public System.Collections.IEnumerator GetEnumerator() => states.Values.GetEnumerator();
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    // Evaluates linearly between keys (no tangents), clamped at both ends.
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time)); }
        public int length => keys.Length;
        public Keyframe this[int index] => keys[index];
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return b.time > a.time ? a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time) : b.value;
                }
            return keys[keys.Length - 1].value;
        }
    }

    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress, Social = 9, Search = 10 }

    public struct CharacterInfo
    {
        public int index, size;
        public FontStyle style;
        public int advance { get; set; }
    }

    // No glyphs: a CJK or wide character advances by the font size, others by half of it.
    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public int fontSize { get; set; } = 14;
        public void RequestCharactersInTexture(string characters) { }
        public void RequestCharactersInTexture(string characters, int size) { }
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
        public bool GetCharacterInfo(char ch, out CharacterInfo info) => GetCharacterInfo(ch, out info, fontSize);
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size) => GetCharacterInfo(ch, out info, size, FontStyle.Normal);
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
        {
            if (size <= 0) size = fontSize;
            info = new CharacterInfo { index = ch, size = size, style = style, advance = ch >= 0x2E80 ? size : (size + 1) / 2 };
            return true;
        }
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
    }
    public static class GUI
    {
        /// <summary>
        /// Draws nothing, unlike Unity, which draws the label during OnGUI.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    public struct Hash128 : IEquatable<Hash128>
    {
        readonly string hex;
        Hash128(string hex) { this.hex = hex; }
        internal static Hash128 Parse(string hashString) => new Hash128((hashString ?? "").ToLowerInvariant());
        public bool Equals(Hash128 o) => (hex ?? "") == (o.hex ?? "");
        public override bool Equals(object o) => o is Hash128 h && Equals(h);
        public override int GetHashCode() => (hex ?? "").GetHashCode();
        public static bool operator ==(Hash128 a, Hash128 b) => a.Equals(b);
        public static bool operator !=(Hash128 a, Hash128 b) => !a.Equals(b);
        public override string ToString() => hex ?? "00000000000000000000000000000000";
    }

    // Asset bundles are not built here: a bundle holds the objects it was given; LoadAsset finds them by name.
    public class AssetBundle : Object
    {
        readonly List<Object> assets = new List<Object>();
        public AssetBundle() { }
        internal AssetBundle(string name, params Object[] contents) { this.name = name; assets.AddRange(contents); }
        public T LoadAsset<T>(string name) where T : Object
        {
            foreach (var a in assets) if (a is T t && string.Equals(a.name, name, StringComparison.OrdinalIgnoreCase)) return t;
            return null;
        }
        public Object LoadAsset(string name) => LoadAsset<Object>(name);
        public T[] LoadAllAssets<T>() where T : Object => assets.FindAll(a => a is T).ConvertAll(a => (T)a).ToArray();
        /// <summary>
        /// Ignores unloadAllLoadedObjects: objects already handed out stay usable, whereas Unity
        /// destroys them too when it is true.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { assets.Clear(); }
    }

    public class AssetBundleManifest : Object
    {
        readonly Dictionary<string, string[]> dependencies = new Dictionary<string, string[]>();
        readonly Dictionary<string, Hash128> hashes = new Dictionary<string, Hash128>();
        internal void Add(string bundle, Hash128 hash, params string[] deps) { hashes[bundle] = hash; dependencies[bundle] = deps; }
        public Hash128 GetAssetBundleHash(string assetBundleName) => hashes.TryGetValue(assetBundleName, out var h) ? h : default(Hash128);
        /// <summary>
        /// Returns only the list given to Add, with no walk through dependencies of dependencies,
        /// unlike Unity, which returns direct and indirect ones.
        /// </summary>
        public string[] GetAllDependencies(string assetBundleName) => dependencies.TryGetValue(assetBundleName, out var d) ? d : new string[0];
    }

    // The download cache of WWW.LoadFromCacheOrDownload: (url, version) pairs marked as cached.
    public static class Caching
    {
        /// <summary>
        /// Kept in memory only and empty at each start, whereas Unity's cache lives on disk across
        /// runs.
        /// </summary>
        static readonly HashSet<string> cached = new HashSet<string>();
        public static bool IsVersionCached(string url, int version) => cached.Contains(url + "#" + version);
        public static bool IsVersionCached(string url, Hash128 hash) => cached.Contains(url + "#" + hash);
        internal static void MarkAsCached(string url, int version) => cached.Add(url + "#" + version);
        internal static void MarkAsCached(string url, Hash128 hash) => cached.Add(url + "#" + hash);
    }
}
