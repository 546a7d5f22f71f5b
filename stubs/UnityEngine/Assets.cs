// Stand-in for the Unity engine's asset and renderer types the game's scripts use. Nothing is drawn
// and no sound is heard: sprites are blank placeholders named after what they show, and an
// AudioSource only keeps its state.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture { }

    public sealed class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture?.name ?? string.Empty };
    }

    /// <summary>A text file under Resources; ToString is its text.</summary>
    internal sealed class TextAsset : Object
    {
        internal string text;
        public override string ToString() => text;
    }

    public class Renderer : Component { }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] internal Sprite m_Sprite;
        [SerializeField] internal Color m_Color = Color.white;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public sealed class ParticleSystem : Component { }

    public enum FFTWindow { BlackmanHarris }

    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] internal AudioClip m_Clip;
        [SerializeField] internal float m_Volume = 1f;
        [SerializeField] internal bool m_Loop, m_Mute, m_PlayOnAwake = true;
        bool playing;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp(value, 0, 1); } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }
        /// <summary>
        /// Playing never ends by itself here. In Unity, isPlaying turns false when a clip that does
        /// not loop reaches its end.
        /// </summary>
        public bool isPlaying => playing && m_Clip != null;
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        /// <summary>
        /// PlayOneShot makes no sound, and GetSpectrumData always gives zeros. Unity plays the clip
        /// and fills the samples from the output.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window) { Array.Clear(samples, 0, samples.Length); }
    }

    public class Animator : Behaviour { }

    public class ScriptableObject : Object { }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] internal bool m_Interactable = true;
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } }
}
