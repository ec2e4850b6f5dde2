// Plain stand-in for the Unity engine (not Unity's code): resources, textures with real pixels
// (StbImageSharp decodes, StbImageWriteSharp encodes PNG), sprites, cameras without a renderer,
// animators that record the state they play, audio sources, renderers and colliders.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string[] TextExtensions = { ".txt", ".xml", ".json", ".bytes" };
        private static readonly string[] ImageExtensions = { ".png", ".jpg" };

        /// <summary>
        /// Loads from Application.dataPath + "/Resources/": text files as TextAsset, pictures as
        /// Texture2D or Sprite; null where there is no file.
        /// </summary>
        public static Object Load(string path, Type type = null)
        {
            string basePath = Path.Combine(Application.dataPath, "Resources", path);
            string text = TextExtensions.Select(e => basePath + e).FirstOrDefault(File.Exists);
            if (text != null && (type == null || type == typeof(TextAsset)))
            {
                return new TextAsset(File.ReadAllText(text)) { name = Path.GetFileName(path) };
            }
            string image = ImageExtensions.Select(e => basePath + e).FirstOrDefault(File.Exists);
            if (image == null || (type != null && type != typeof(Sprite) && type != typeof(Texture2D)))
            {
                return null;
            }
            Texture2D texture = Texture2D.Decode(File.ReadAllBytes(image));
            texture.name = Path.GetFileName(path);
            return type == typeof(Sprite) ? Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero, 100f) : texture;
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        /// <summary>
        /// Unloads nothing and returns an operation that is already done, whereas Unity's unloading
        /// runs in the background and finishes later.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { progress = 1f };
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }

    public class Texture2D : Texture
    {
        private Color32[] pixels;

        /// <summary>
        /// The format and mip chain arguments are ignored in this stub; Unity creates the texture
        /// in the format asked for.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat = TextureFormat.ARGB32, bool mipChain = false)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        internal static Texture2D Decode(byte[] bytes)
        {
            var image = StbImageSharp.ImageResult.FromMemory(bytes, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            var texture = new Texture2D(image.Width, image.Height);
            for (int i = 0; i < texture.pixels.Length; i++)
            {
                // Rows come top first from the file; Unity's rows go bottom first.
                int row = texture.height - 1 - i / texture.width, column = i % texture.width, at = 4 * i;
                texture.pixels[row * texture.width + column] = new Color32(image.Data[at], image.Data[at + 1], image.Data[at + 2], image.Data[at + 3]);
            }
            return texture;
        }

        public Color32[] GetPixels32() => (Color32[])pixels.Clone();

        public void SetPixels32(int x, int y, int blockWidth, int blockHeight, Color32[] colors, int miplevel = 0)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    pixels[(y + j) * width + x + i] = colors[j * blockWidth + i];
        }

        /// <summary>
        /// Reads from the render target; with no renderer behind it the pixels read are blank.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int j = 0; j < (int)source.height && destY + j < height; j++)
                for (int i = 0; i < (int)source.width && destX + i < width; i++)
                    pixels[(destY + j) * width + destX + i] = new Color32(0, 0, 0, 255);
        }

        /// <summary>
        /// Does nothing here, since the pixel array is used directly; in Unity, Apply uploads the
        /// changed pixels to the graphics card.
        /// </summary>
        public void Apply(bool updateMipmaps = true) { }

        public byte[] EncodeToPNG()
        {
            byte[] data = new byte[pixels.Length * 4];
            for (int i = 0; i < pixels.Length; i++)
            {
                Color32 pixel = pixels[(height - 1 - i / width) * width + i % width];
                data[4 * i] = pixel.r; data[4 * i + 1] = pixel.g; data[4 * i + 2] = pixel.b; data[4 * i + 3] = pixel.a;
            }
            using var stream = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height) { this.width = width; this.height = height; }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) => new RenderTexture(width, height);

        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot and pixelsPerUnit arguments are dropped in this stub, unlike Unity, which
        /// keeps them on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, name = texture?.name ?? "" };
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Takes the first enabled camera whatever its tag, whereas Unity's main is the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);

        public RenderTexture targetTexture { get; set; }
    }

    /// <summary>
    /// Loads a local file ("file://" address); done at once.
    /// </summary>
    public class WWW : CustomYieldInstruction, System.IDisposable
    {
        private readonly string path;
        private Texture2D loaded;

        public WWW(string url) { path = "/" + url.Substring("file://".Length).TrimStart('/'); }

        public override bool keepWaiting => false;

        public Texture2D texture => loaded ??= Texture2D.Decode(File.ReadAllBytes(path));

        public void Dispose() => loaded = null;
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name) => state == name;
    }

    /// <summary>
    /// Records the state it was last told to play.
    /// </summary>
    public class Animator : Behaviour
    {
        private string state = "";

        public void Play(string stateName) => state = stateName;

        public void Play(string stateName, int layer, float normalizedTime) => state = stateName;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };
    }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Pause is called, unlike Unity, where it turns false when the
        /// clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = true;
    }

    public class SpriteRenderer : Behaviour { }

    public class BoxCollider2D : Behaviour { }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Without a renderer the screen point is taken as the world point.
        /// </summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = screenPoint;
            return true;
        }
    }
}
