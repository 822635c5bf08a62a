// Stand-in for the Unity engine (UnityEngine): renderers, sprites, textures, materials, particles and TextMesh as plain data.
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    // A blank placeholder image with a name and a texture of the given pixel size.
    public class Sprite : Object
    {
        public Texture2D texture;

        public Sprite(string name, int width = 1, int height = 1)
        {
            this.name = name;
            texture = new Texture2D(width, height);
        }
    }

    public class Material : Object
    {
        public Vector2 mainTextureScale = Vector2.one;
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
        Material _material;

        // Each renderer gets its own material on first use, as Unity's instanced material.
        public Material material
        {
            get { return _material ?? (_material = new Material()); }
            set { _material = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    // No particles: the system is alive for `duration` seconds from the first time it is asked.
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        float _start = -1f;

        public bool IsAlive(bool withChildren)
        {
            if (_start < 0f)
                _start = Time.time;
            return Time.time - _start < duration;
        }
    }
}
