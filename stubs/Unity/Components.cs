// Stand-in for Unity's built-in components (2D physics, camera, audio, sprites) and attributes; not Unity's code.
using System;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    // Mass 1: a force changes the velocity by force times the step's time; torque turns by radians.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        Vector2 force;
        float torque;

        public void AddForce(Vector2 force) => this.force += force;
        public void AddTorque(float torque) => this.torque += torque;

        internal void Step(float dt)
        {
            velocity += force * dt;
            angularVelocity += torque * dt * 180f / MathF.PI;
            force = Vector2.zero;
            torque = 0;
            transform.position += (Vector3)(velocity * dt);
            transform.rotation = Quaternion.Euler(0, 0, angularVelocity * dt) * transform.rotation;
        }
    }

    // A circle: its radius times the largest scale of its object.
    public class Collider2D : Component
    {
        public float radius = 0.5f;
        internal float Reach => radius * Math.Max(Math.Abs(transform.localScale.x), Math.Abs(transform.localScale.y));
    }

    public class Camera : Component
    {
        const float PixelWidth = 1920, PixelHeight = 1080;
        public float orthographicSize = 5;
        public float aspect = 16f / 9f;

        public static Camera main => Engine.Active().Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float height = orthographicSize * 2, width = height * aspect;
            return transform.position + new Vector3((p.x / PixelWidth - 0.5f) * width, (p.y / PixelHeight - 0.5f) * height, p.z);
        }
    }

    // Blank placeholder for a sound.
    public class AudioClip : Object { }

    // Blank placeholder for an image.
    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    // No sound card: each sound started is written to the log, naming its clip or its object.
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        string Sound => clip != null ? clip.name : gameObject.name;

        public void Play() { isPlaying = true; Debug.Log("[audio] play " + Sound); }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; Debug.Log("[audio] pause " + Sound); }
        public void UnPause() { isPlaying = true; Debug.Log("[audio] unpause " + Sound); }
        public void PlayOneShot(AudioClip clip, float volumeScale) => Debug.Log("[audio] play " + (clip != null ? clip.name : Sound));
    }
}
