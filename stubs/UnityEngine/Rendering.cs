// Stand-in for Unity's rendering types: cameras, renderers, materials and particles hold state only; nothing is drawn.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public Camera() { }

        // Perspective projection from this camera's transform; z is the depth in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float f = Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            return new Vector3(Screen.width / 2f + p.x / p.z * f, Screen.height / 2f + p.y / p.z * f, p.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared;
        [System.NonSerialized] bool own;
        // The first read gives this renderer its own copy; later reads return that copy.
        public Material material
        {
            get { if (!own || shared == null) { shared = shared == null ? new Material() : new Material(shared); own = true; } return shared; }
            set { shared = value; own = true; }
        }
    }
    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { public float startWidth = 1f; }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { color = source.color; name = source.name; }
    }

    public class ParticleSystem : Component
    {
        float rate = 10f;
        public EmissionModule emission => new EmissionModule(this);

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            // Writes through to the system even from a copy of this struct.
            public MinMaxCurve rateOverTime { get => new MinMaxCurve(ps.rate); set => ps.rate = value.constant; }
        }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
        }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class RenderTexture : Texture { }
    public class Sprite : Object { }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
