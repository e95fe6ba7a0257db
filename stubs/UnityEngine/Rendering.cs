/*
 * Stand-in for the game engine (not the engine itself): the camera's projection and plain state
 * for rendering, animation, particles and sound. Nothing is drawn and nothing is heard.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public int cullingMask = -1;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get { return Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }

        /// <summary>
        /// Aspect and pixel sizes follow Screen even when targetTexture is set. For such a camera
        /// Unity uses the texture's size.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        private float tan { get { return Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }

        public Ray ScreenPointToRay(Vector3 p)
        {
            var direction = new Vector3((p.x / Screen.width * 2 - 1) * tan * aspect, (p.y / Screen.height * 2 - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * direction);
        }

        // The viewport's z is the distance in front of the camera.
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            return transform.position + transform.rotation * new Vector3((v.x * 2 - 1) * tan * aspect * v.z, (v.y * 2 - 1) * tan * v.z, v.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = transform.rotation.inverse * (p - transform.position);
            return new Vector3((l.x / (l.z * tan * aspect) + 1) / 2 * Screen.width, (l.y / (l.z * tan) + 1) / 2 * Screen.height, l.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = { new Material() };

        /// <summary>
        /// True whenever the renderer is enabled. Unity's isVisible is true only while some camera
        /// sees the renderer.
        /// </summary>
        public bool isVisible { get { return enabled; } }
        /// <summary>
        /// Gives the same object as sharedMaterial. Unity's material getter makes a copy for this
        /// renderer on first use.
        /// </summary>
        public Material material { get { return materials[0]; } set { materials[0] = value; } }
        public Material sharedMaterial { get { return materials[0]; } set { materials[0] = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    // Arrays are copied in and out, as the engine does.
    public class Mesh : Object
    {
        private Vector3[] vertexArray = new Vector3[0];
        private int[] triangleArray = new int[0];
        private Vector2[] uvArray = new Vector2[0];

        public Vector3[] vertices { get { return (Vector3[])vertexArray.Clone(); } set { vertexArray = (Vector3[])value.Clone(); } }
        public int[] triangles { get { return (int[])triangleArray.Clone(); } set { triangleArray = (int[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])uvArray.Clone(); } set { uvArray = (Vector2[])value.Clone(); } }
        public int vertexCount { get { return vertexArray.Length; } }

        public void RecalculateNormals() { }
        public void RecalculateBounds() { }

        // As the engine does, puts the vertices in the order in which the triangles first use them.
        public void Optimize()
        {
            var order = triangleArray.Concat(Enumerable.Range(0, vertexArray.Length)).Distinct().ToArray();
            var index = new int[order.Length];

            for (int i = 0; i < order.Length; i++)
            {
                index[order[i]] = i;
            }

            vertexArray = order.Select(i => vertexArray[i]).ToArray();
            uvArray = uvArray.Length == order.Length ? order.Select(i => uvArray[i]).ToArray() : uvArray;
            triangleArray = triangleArray.Select(i => index[i]).ToArray();
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color> { { "_Color", Color.white } };
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Texture mainTexture;

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { Color c; return colors.TryGetValue(name, out c) ? c : new Color(0, 0, 0, 0); }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float f; return floats.TryGetValue(name, out f) ? f : 0; }
    }

    public class Texture : Object { }

    public class RenderTexture : Texture
    {
        public int width;
        public int height;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        public void Release() { }
    }

    public class MovieTexture : Texture
    {
        public float duration;
        public bool isPlaying;

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying;

        public bool Play() { return isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    // Made by the host as a straight line between two keys.
    public class AnimationCurve
    {
        private float t0, v0, t1, v1;

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve { t0 = timeStart, v0 = valueStart, t1 = timeEnd, v1 = valueEnd };
        }

        public float Evaluate(float time)
        {
            return Mathf.Lerp(v0, v1, (time - t0) / (t1 - t0));
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        private float level = 1;

        public float volume { get { return level; } set { level = Mathf.Clamp01(value); } }
        public bool isPlaying;

        public void Play() { isPlaying = true; }
        public void PlayOneShot(AudioClip clip) { isPlaying = true; }
    }

    public class Cloth : Component
    {
        public Vector3 externalAcceleration;
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
