// Stand-in for Unity's rendering, animation and audio components. Nothing is drawn or heard: they
// keep the state the game sets (sprite, colour, material values, triggers, clips) and do the maths
// the game reads (renderer bounds, the orthographic camera's viewport). A Canvas only marks the UI
// that is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Shader
    {
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!s_Ids.TryGetValue(name, out int id)) s_Ids[name] = id = s_Ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        public void SetFloat(int id, float value) { m_Floats[id] = value; }
        public float GetFloat(int id) => m_Floats.TryGetValue(id, out float value) ? value : 0f;
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
    }

    public class Renderer : Component
    {
        Material m_Material;

        /// <summary>Each renderer has its own material, made on first use.</summary>
        public Material material => m_Material ?? (m_Material = new Material());
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        /// <summary>The sprite's size times the world scale, centred on the object.</summary>
        public Bounds bounds
        {
            get
            {
                Vector2 size = sprite != null ? sprite.m_Size : Vector2.zero;
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), 0f));
            }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public float aspect { get; set; } = 1.5f;

        /// <summary>Viewport (0..1, 0..1) to world; z is the distance from the camera.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (v.x - 0.5f) * 2f * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2f * orthographicSize, p.z + v.z);
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    /// <summary>Every state lasts one second: normalizedTime grows with the time since the last trigger.</summary>
    public class Animator : Behaviour
    {
        float m_StateStart = Time.time;

        public void SetTrigger(string name) { m_StateStart = Time.time; }

        public void ResetTrigger(string name) { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { normalizedTime = Time.time - m_StateStart };
    }

    public class AudioSource : Behaviour
    {
        /// <summary>The stand-in's own record of one-shot clips played and their volume, for the Player and tests.</summary>
        public static readonly List<(AudioClip clip, float volume)> OneShotLog = new List<(AudioClip, float)>();

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { OneShotLog.Add((clip, volumeScale)); }
    }

    /// <summary>The root of the UI that is drawn: the Player shows what lies under one.</summary>
    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}
