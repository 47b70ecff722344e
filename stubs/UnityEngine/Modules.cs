// Stand-in for the Unity engine (not Unity): physics, animation, audio, camera, UI, navigation and
// scene loading, plain, with only the members the game's scripts call. Nothing is drawn or heard:
// each component keeps its state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool useGravity = true;

        /// <summary>A force over one physics step of 0.02 s.</summary>
        public void AddForce(Vector3 force) { velocity += force * 0.02f / mass; }
        /// <summary>
        /// Sets the rotation at once, unlike Unity, which moves a Rigidbody to it during the next
        /// physics step.
        /// </summary>
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
    }

    /// <summary>Taken as a box of its object's position and scale.</summary>
    public class Collider : Behaviour { }
    public class MeshCollider : Collider { }

    public static class LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            // An unknown name gives index -1, and C# shifts by 31 instead, setting the sign bit;
            // Unity's GetMask skips unknown names.
            foreach (string name in layerNames) mask |= 1 << Array.IndexOf(builtIn, name);
            return mask;
        }
    }

    public static class Physics
    {
        static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (layerMask & 1 << c.gameObject.layer) == 0) continue;
                float near = 0, far = maxDistance;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float o = Axis(ray.origin, i), d = Axis(ray.direction, i);
                    float lo = Axis(c.transform.position, i) - Axis(c.transform.localScale, i) / 2;
                    float hi = lo + Axis(c.transform.localScale, i);
                    if (Math.Abs(d) < 1e-9f) { if (o < lo || o > hi) near = far + 1; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                // A box holding the ray's origin keeps near at 0 and is hit at distance 0, unlike
                // Unity, which ignores colliders a ray starts inside.
                if (near <= far && near < hitInfo.distance)
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * near, distance = near, collider = c };
            }
            return hitInfo.collider != null;
        }
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public int state;
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void Play(int stateNameHash) { state = stateNameHash; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play(bool withChildren = true) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        bool paused;
        public void Play() { isPlaying = true; paused = false; }
        public void Pause() { paused = isPlaying; isPlaying = false; }
        public void UnPause() { isPlaying |= paused; paused = false; }
    }

    public class AsyncOperation
    {
        public bool isDone;
        public float progress;
        public bool allowSceneActivation = true;
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    /// <summary>With no renderer, a world point is its own screen point.</summary>
    public class Camera : Behaviour
    {
        public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); } }
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        /// <summary>
        /// Does nothing, unlike Unity, which blends the mixer to this snapshot over timeToReach
        /// seconds.
        /// </summary>
        public void TransitionTo(float timeToReach) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The named scene replaces this one at the end of the frame.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.nextScene = sceneName;
            return Engine.loading = new AsyncOperation();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Slider : Behaviour
    {
        public float value;
        public float maxValue = 1;
    }
}

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        static readonly string[] builtIn = { "Walkable", "Not Walkable", "Jump" };
        public static int GetAreaFromName(string areaName) { return Array.IndexOf(builtIn, areaName); }

        /// <summary>The whole scene is taken as navigable: the point is its own nearest point.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }

    /// <summary>Moves its object straight toward its destination, gaining speed by its acceleration and turning by its angular speed.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, acceleration = 8, angularSpeed = 120, stoppingDistance, baseOffset;
        public Vector3 velocity;
        public Vector3 destination { get; private set; }
        public bool hasPath { get; private set; }
        public bool isStopped;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        void Update()
        {
            Vector3 to = destination - transform.position;
            float distance = to.magnitude;
            if (!hasPath || isStopped || distance <= Math.Max(stoppingDistance, 0.01f)) { velocity = Vector3.zero; return; }
            Vector3 direction = to / distance;
            velocity = direction * Math.Min(speed, velocity.magnitude + acceleration * Time.deltaTime);
            transform.position += direction * Math.Min(velocity.magnitude * Time.deltaTime, distance);
            Quaternion facing = Quaternion.LookRotation(direction);
            float angle = Quaternion.Angle(transform.rotation, facing);
            if (angle > 0.01f) transform.rotation = Quaternion.Slerp(transform.rotation, facing, angularSpeed * Time.deltaTime / angle);
        }
    }
}
