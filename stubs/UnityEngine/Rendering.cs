// Stand-in for the Unity engine (UnityEngine): the renderer's objects (Camera, Canvas, Material, Mesh, RenderTexture,
// FontStyle, Cursor, clipboard) as plain holders. Nothing is drawn. Plain replacement, not the engine.

namespace UnityEngine
{
    public enum FontStyle { Normal = 0, Bold = 1 }
    public enum RenderTextureFormat { ARGB32 = 0 }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
        public void SetInt(string name, int value) { }
    }

    public class Renderer : Component
    {
        Material m_material;
        public Material material { get { if (m_material == null) m_material = new Material(); return m_material; } }
    }
    public sealed class MeshRenderer : Renderer { }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; } = new Vector3[0];
        public Vector3[] normals { get; } = new Vector3[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Vector2[] uv { get; } = new Vector2[0];
        public int[] triangles { get; } = new int[0];
        public int vertexCount { get { return vertices.Length; } }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; }
        public bool Create() { return true; }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            return new RenderTexture(width, height, depthBuffer, format);
        }
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; } = 5f;
        // an orthographic camera at the transform's position, orthographicSize units high
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2f * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public sealed class AudioListener : Behaviour { }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }

    public sealed class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = (Vector2)rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }
}
