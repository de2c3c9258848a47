using Microsoft.Kinect;
using SFML.Graphics;

namespace KinectArtillery.Main.Kinect
{
    /// <summary>
    /// A silhouette image from the depth frame: the pixels of the assigned person in its colour.
    /// UpdateImage runs on the sensor's thread; the texture is filled on the thread that draws,
    /// when Sprite is read.
    /// </summary>
    public class PlayerDepthImage
    {
        public uint Width { get; private set; }
        public uint Height { get; private set; }

        private readonly uint maxDepth;
        private readonly Color[] colors;
        private readonly Color background;

        // Colour for each player index of the depth frame (0 is nobody).
        private readonly Color[] playerIndexColors;

        private readonly short[] depthPixels;
        private readonly byte[] pixels;
        private bool pixelsChanged;

        private readonly Texture texture;
        private readonly Sprite sprite;

        /// <summary>
        /// maxDepth: pixels farther than this many millimetres are left as background,
        /// uint.MaxValue keeps all. colors: the colours given to the assigned people, in order.
        /// transparentBackground: all other pixels are transparent, else black.
        /// </summary>
        public PlayerDepthImage(KinectSensor kinect, uint width, uint height, uint maxDepth, Color[] colors, bool transparentBackground)
        {
            Width = width;
            Height = height;
            this.maxDepth = maxDepth;
            this.colors = colors;
            background = new Color(0, 0, 0, transparentBackground ? (byte)0 : (byte)255);

            playerIndexColors = new Color[DepthImageFrame.PlayerIndexBitmask + 1];
            AssignColorsToSkeletonsAndClearAllOther();

            depthPixels = new short[width * height];
            pixels = new byte[width * height * 4];
            pixelsChanged = true;

            texture = new Texture(width, height);
            sprite = new Sprite(texture);
        }

        /// <summary>
        /// The people in these skeleton slots get the colours in order; all other people become
        /// background.
        /// </summary>
        public void AssignColorsToSkeletonsAndClearAllOther(params int[] skeletonIndices)
        {
            for (int i = 0; i < playerIndexColors.Length; i++)
            {
                playerIndexColors[i] = background;
            }
            for (int i = 0; i < skeletonIndices.Length && i < colors.Length; i++)
            {
                playerIndexColors[skeletonIndices[i] + 1] = colors[i];
            }
        }

        public void UpdateImage(DepthImageFrame depthFrame)
        {
            depthFrame.CopyPixelDataTo(depthPixels);

            lock (pixels)
            {
                for (int i = 0; i < depthPixels.Length; i++)
                {
                    int playerIndex = depthPixels[i] & DepthImageFrame.PlayerIndexBitmask;
                    uint depth = (uint)(ushort)depthPixels[i] >> DepthImageFrame.PlayerIndexBitmaskWidth;
                    Color color = depth <= maxDepth ? playerIndexColors[playerIndex] : background;
                    pixels[i * 4] = color.R;
                    pixels[i * 4 + 1] = color.G;
                    pixels[i * 4 + 2] = color.B;
                    pixels[i * 4 + 3] = color.A;
                }
                pixelsChanged = true;
            }
        }

        public Sprite Sprite
        {
            get
            {
                lock (pixels)
                {
                    if (pixelsChanged)
                    {
                        texture.Update(pixels);
                        pixelsChanged = false;
                    }
                }
                return sprite;
            }
        }
    }
}
