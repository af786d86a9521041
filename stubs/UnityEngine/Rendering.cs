// Stand-in for Unity's rendering and particles (UnityEngine.Renderer, SpriteRenderer, LineRenderer, Material, ParticleSystem, ...).
using System;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Font : Object
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Texture2D : Object
    {
        public readonly int width;
        public readonly int height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Always throws in this stub, unlike Unity, which copies pixels from the active render
        /// target into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            throw new NotSupportedException("There is no screen to read pixels from.");
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, where Apply uploads the changed pixels to the
        /// GPU.
        /// </summary>
        public void Apply()
        {
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>
        /// A plain field in this stub, unlike Unity, where reading material gives the renderer its
        /// own copy of the material.
        /// </summary>
        public Material material;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class LineRenderer : Renderer
    {
        public bool useWorldSpace = true;
        public float startWidth = 1f;
        public float endWidth = 1f;
        private Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        public void SetVertexCount(int count)
        {
            positionCount = count;
        }

        public void SetPositions(Vector3[] points)
        {
            Array.Copy(points, positions, Math.Min(points.Length, positions.Length));
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public float startLifetime = 5f;
        public float duration = 5f;
        public bool loop = true;
        [NonSerialized]
        private bool playing;
        [NonSerialized]
        private float playedAt;

        public bool isStopped
        {
            get { return !Running(); }
        }

        public void Play()
        {
            if (gameObject.activeInHierarchy && !Running())
            {
                playing = true;
                playedAt = Time.time;
            }
        }

        private bool Running()
        {
            if (playing && (!gameObject.activeInHierarchy || (!loop && Time.time - playedAt >= duration + startLifetime)))
            {
                playing = false;
            }
            return playing;
        }
    }
}
