// Stand-in for Unity's assets: text assets, textures, sprites, audio clips and asset bundles. Blank placeholders
// stand where the art is missing.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes { get; private set; }

        internal TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    /// <summary>
    /// A blank texture: the size of a card's art, large enough for every sprite rect the game cuts from one.
    /// </summary>
    public class Texture2D : Texture
    {
        internal const int blankWidth = 1024;
        internal const int blankHeight = 768;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot only places the sprite when it is drawn, which the stand-in renderer does not.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture == null ? "" : texture.name };
        }
    }

    /// <summary>
    /// Sample data in memory; a new clip holds silence.
    /// </summary>
    public class AudioClip : Object
    {
        internal float[] data;

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        public float length
        {
            get { return (float)samples / frequency; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }
    }

    public class AssetBundle : Object
    {
    }
}
