// Stand-in for the Unity engine (not Unity): the components the game's scripts call, with no
// audio output and no rendering.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        bool playing;
        float startsAt;

        /// <summary>
        /// Stays true after Play until Stop is called, since this stub has no clip length; in
        /// Unity, isPlaying turns false once a non-looping clip has finished.
        /// </summary>
        public bool isPlaying { get { return playing && Time.time >= startsAt; } }
        public void Play() { PlayDelayed(0); }
        public void PlayDelayed(float delay) { playing = true; startsAt = Time.time + delay; }
        public void Stop() { playing = false; }
    }

    public class Animator : Behaviour
    {
        /// <summary>The state last played.</summary>
        public string CurrentState { get; private set; }

        public void Play(string stateName) { CurrentState = stateName; }
    }

    public class Light : Behaviour { }

    public class ParticleSystem : Component
    {
        public float duration = 5f;
        float enabledAt;

        internal override void Enable() { enabledAt = Time.time; }

        // Alive for its duration after it is enabled.
        public bool IsAlive(bool withChildren) { return Time.time - enabledAt < duration; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
        public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystemRenderer : Renderer
    {
        public Mesh mesh;
    }

    public class Mesh : Object
    {
        Vector3[] points = new Vector3[0];

        // The getter hands out a copy, as the engine does.
        public Vector3[] vertices { get { return (Vector3[])points.Clone(); } set { points = (Vector3[])value.Clone(); } }

        internal override Object Copy()
        {
            Mesh copy = (Mesh)base.Copy();
            copy.points = (Vector3[])points.Clone();
            return copy;
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}
