// Stand-in for the Unity engine: cameras, renderers, assets, animation and audio. Nothing is drawn
// or heard; components keep the state the scripts set and read. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        const float Near = 0.3f, Far = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main { get { return Engine.Live<Camera>().Find(c => c.CompareTag("MainCamera")); } }

        float Aspect { get { return (float)pixelWidth / pixelHeight; } }
        float TanHalfFov { get { return (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float half = pixelHeight * 0.5f;
            float nx = (position.x - pixelWidth * 0.5f) / half, ny = (position.y - half) / half;
            Transform t = transform;
            if (orthographic)
                return new Ray(t.position + t.right * (nx * orthographicSize) + t.up * (ny * orthographicSize), t.forward);
            return new Ray(t.position, t.forward + t.right * (nx * TanHalfFov) + t.up * (ny * TanHalfFov));
        }

        /// <summary>Left, right, bottom, top, near and far planes, normals pointing inside.</summary>
        internal Plane[] FrustumPlanes()
        {
            Transform t = transform;
            Vector3 p = t.position, f = t.forward, r = t.right, u = t.up;
            Plane nearPlane = new Plane(f, p + f * Near), farPlane = new Plane(-f, p + f * Far);
            if (orthographic)
            {
                float h = orthographicSize, w = h * Aspect;
                return new[] { new Plane(r, p - r * w), new Plane(-r, p + r * w), new Plane(u, p - u * h), new Plane(-u, p + u * h), nearPlane, farPlane };
            }
            float tv = TanHalfFov, th = tv * Aspect;
            return new[] { new Plane(r + f * th, p), new Plane(-r + f * th, p), new Plane(u + f * tv, p), new Plane(-u + f * tv, p), nearPlane, farPlane };
        }
    }

    public static class GeometryUtility
    {
        public static Plane[] CalculateFrustumPlanes(Camera camera) { return camera.FrustumPlanes(); }

        /// <summary>True unless the box lies wholly behind one of the planes.</summary>
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 c = bounds.center, e = bounds.extents;
            foreach (Plane p in planes)
            {
                Vector3 n = p.normal;
                Vector3 farthest = c + new Vector3(n.x >= 0 ? e.x : -e.x, n.y >= 0 ? e.y : -e.y, n.z >= 0 ? e.z : -e.z);
                if (p.GetDistanceToPoint(farthest) < 0f) return false;
            }
            return true;
        }
    }

    /// <summary>Draws nothing; its bounds are a box of size around the transform.</summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        public Vector3 size = Vector3.one;
        public Bounds bounds { get { return new Bounds(transform.position, size); } }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class Shader : Object { }
    public class Texture : Object { }
    public class RenderTexture : Texture { }
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class RuntimeAnimatorController : Object { }

    public class Material : Object
    {
        public Shader shader;
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Material(Shader shader) { this.shader = shader; }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { Texture t; return textures.TryGetValue(name, out t) ? t : null; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float f; return floats.TryGetValue(name, out f) ? f : 0f; }
    }

    public static class Graphics
    {
        /// <summary>Counts the passes; there are no pixels to copy.</summary>
        public static int blits;
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { blits++; }
    }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>Gizmos show only in the editor; there is none here.</summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    /// <summary>Keeps its parameters; plays no animation.</summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float f ? f : 0f; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool b && b; }
        /// <summary>
        /// The trigger stays true until set otherwise, unlike Unity, which clears a trigger once a
        /// transition uses it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        /// <summary>
        /// Ignored here, unlike Unity, which switches the layer to the named state at the given
        /// time.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { }
    }

    public class Animation : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        bool playing;
        /// <summary>
        /// isPlaying stays true until Stop is called, unlike Unity, where it turns false when a
        /// clip that does not loop reaches its end.
        /// </summary>
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        /// <summary>A one-shot plays over the source without changing isPlaying; no sound is made here.</summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    public class AudioListener : Behaviour { }
}
