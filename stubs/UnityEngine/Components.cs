// Stand-in for the Unity engine (not Unity itself): plain 2D physics and the components that only
// keep state, since there is no renderer, audio output or collision solver.
namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    // Mass 1. Each fixed step a non-kinematic body gains gravity and its forces, then every body
    // moves by its velocity and angular velocity.
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public bool isKinematic;
        Vector2 force, impulse;

        public float rotation
        {
            get => transform.eulerAngles.z;
            set => transform.rotation = Quaternion.Euler(0, 0, value);
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
                impulse += force;
            else
                this.force += force;
        }

        public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode = ForceMode2D.Force) =>
            AddForce(Quaternion.Euler(0, 0, rotation) * relativeForce, mode);

        internal void Step(float dt)
        {
            if (!isKinematic)
                velocity += (new Vector2(0, -9.81f) * gravityScale + force) * dt + impulse;
            force = impulse = Vector2.zero;
            transform.position += (Vector3)(velocity * dt);
            if (angularVelocity != 0)
                rotation += angularVelocity * dt;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public sealed class EdgeCollider2D : Collider2D
    {
        public Vector2[] points;
    }

    public sealed class Collision2D
    {
        internal Collision2D(Collider2D other)
        {
            collider = other;
        }

        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public sealed class Canvas : Behaviour
    {
    }

    // A named blank placeholder.
    public sealed class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    // A named blank placeholder.
    public sealed class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class Renderer : Behaviour
    {
        internal bool visible;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    public sealed class TrailRenderer : Renderer
    {
        public float time = 5;
    }

    public sealed class Animator : Behaviour
    {
        public readonly System.Collections.Generic.Dictionary<string, bool> bools = new System.Collections.Generic.Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Here isPlaying never turns false again, while in Unity it drops once the clip ends or
        /// Stop is called.
        /// </summary>
        public void Play() => isPlaying = true;

        /// <summary>
        /// This does nothing here, while Unity makes a temporary source that plays the clip at that
        /// position and then destroys it.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
        }
    }

    public sealed class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear,
        StopEmitting
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public bool isEmitting { get; private set; }

        public void Play()
        {
            isPlaying = isEmitting = true;
            isPaused = false;
        }

        public void Pause()
        {
            isPlaying = isEmitting = false;
            isPaused = true;
        }

        /// <summary>
        /// Both arguments are ignored here. In Unity withChildren also stops child systems, and
        /// StopEmittingAndClear removes the live particles.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) => isPlaying = isEmitting = false;
    }
}

namespace UnityEngine.UI
{
    public sealed class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public sealed class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public sealed class Slider : Behaviour
    {
        public float value;
    }
}
