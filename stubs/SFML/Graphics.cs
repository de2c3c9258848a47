// Stand-in for SFML.Net's SFML.Graphics namespace (2.1 API): our own thin P/Invoke layer over
// Debian's CSFML 2.5 (libcsfml-graphics), with only the members that Kinect Artillery calls.
// Native objects live as long as the process; nothing here frees them.
using System;
using System.Runtime.InteropServices;
using System.Text;
using SFML.Window;

namespace SFML.Graphics
{
    [StructLayout(LayoutKind.Sequential)]
    public struct Color
    {
        public byte R;
        public byte G;
        public byte B;
        public byte A;

        public Color(byte r, byte g, byte b, byte a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        /// <summary>
        /// Only four named colours are defined here; SFML.Net's Color also has Black, Yellow,
        /// Magenta, Cyan and Transparent.
        /// </summary>
        public static readonly Color Red = new Color(255, 0, 0, 255);
        public static readonly Color Green = new Color(0, 255, 0, 255);
        public static readonly Color Blue = new Color(0, 0, 255, 255);
        public static readonly Color White = new Color(255, 255, 255, 255);
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct IntRect
    {
        public int Left;
        public int Top;
        public int Width;
        public int Height;

        public IntRect(int left, int top, int width, int height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct FloatRect
    {
        public float Left;
        public float Top;
        public float Width;
        public float Height;

        public FloatRect(float left, float top, float width, float height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }
    }

    /// <summary>
    /// Something a render target can draw.
    /// </summary>
    public interface Drawable
    {
        void Draw(RenderTarget target);
    }

    public interface RenderTarget
    {
        Vector2u Size { get; }
        View DefaultView { get; }
        View GetView();
        void SetView(View view);
        void Draw(Drawable drawable);
    }

    public class View
    {
        internal IntPtr CPointer;

        internal View(IntPtr cPointer)
        {
            CPointer = cPointer;
        }

        public View(FloatRect rectangle) : this(sfView_createFromRect(rectangle))
        { }

        public View(View copy) : this(sfView_copy(copy.CPointer))
        { }

        [DllImport("csfml-graphics")]
        private static extern IntPtr sfView_createFromRect(FloatRect rectangle);

        [DllImport("csfml-graphics")]
        private static extern IntPtr sfView_copy(IntPtr view);
    }

    public class RenderWindow : SFML.Window.Window, RenderTarget
    {
        internal IntPtr CPointer;
        private View view;

        public RenderWindow(VideoMode mode, string title, Styles style)
        {
            CPointer = sfRenderWindow_createUnicode(mode, Text.Utf32(title), (uint)style, IntPtr.Zero);
            DefaultView = view = new View(sfRenderWindow_getDefaultView(CPointer));
        }

        public Vector2u Size
        {
            get { return sfRenderWindow_getSize(CPointer); }
        }

        public View DefaultView { get; private set; }

        public View GetView()
        {
            return view;
        }

        public void SetView(View view)
        {
            this.view = view;
            sfRenderWindow_setView(CPointer, view.CPointer);
        }

        public void Draw(Drawable drawable)
        {
            drawable.Draw(this);
        }

        public override bool IsOpen()
        {
            return sfRenderWindow_isOpen(CPointer);
        }

        public void Close()
        {
            sfRenderWindow_close(CPointer);
        }

        public void Clear()
        {
            sfRenderWindow_clear(CPointer, new Color(0, 0, 0, 255));
        }

        public void Display()
        {
            sfRenderWindow_display(CPointer);
        }

        public void SetVerticalSyncEnabled(bool enabled)
        {
            sfRenderWindow_setVerticalSyncEnabled(CPointer, enabled);
        }

        public void SetMouseCursorVisible(bool show)
        {
            sfRenderWindow_setMouseCursorVisible(CPointer, show);
        }

        public Vector2f MapPixelToCoords(Vector2i point)
        {
            return sfRenderWindow_mapPixelToCoords(CPointer, point, IntPtr.Zero);
        }

        internal override bool PollEvent(out Event e)
        {
            return sfRenderWindow_pollEvent(CPointer, out e);
        }

        internal override Vector2i InternalGetMousePosition()
        {
            return sfMouse_getPositionRenderWindow(CPointer);
        }

        [DllImport("csfml-graphics")]
        private static extern IntPtr sfRenderWindow_createUnicode(VideoMode mode, uint[] title, uint style, IntPtr settings);

        [DllImport("csfml-graphics")]
        private static extern bool sfRenderWindow_isOpen(IntPtr window);

        [DllImport("csfml-graphics")]
        private static extern void sfRenderWindow_close(IntPtr window);

        [DllImport("csfml-graphics")]
        private static extern bool sfRenderWindow_pollEvent(IntPtr window, out Event e);

        [DllImport("csfml-graphics")]
        private static extern Vector2u sfRenderWindow_getSize(IntPtr window);

        [DllImport("csfml-graphics")]
        private static extern void sfRenderWindow_setVerticalSyncEnabled(IntPtr window, bool enabled);

        [DllImport("csfml-graphics")]
        private static extern void sfRenderWindow_setMouseCursorVisible(IntPtr window, bool show);

        [DllImport("csfml-graphics")]
        private static extern void sfRenderWindow_display(IntPtr window);

        [DllImport("csfml-graphics")]
        private static extern void sfRenderWindow_clear(IntPtr window, Color color);

        [DllImport("csfml-graphics")]
        private static extern void sfRenderWindow_setView(IntPtr window, IntPtr view);

        [DllImport("csfml-graphics")]
        private static extern IntPtr sfRenderWindow_getDefaultView(IntPtr window);

        [DllImport("csfml-graphics")]
        private static extern Vector2f sfRenderWindow_mapPixelToCoords(IntPtr window, Vector2i point, IntPtr view);

        [DllImport("csfml-graphics")]
        private static extern Vector2i sfMouse_getPositionRenderWindow(IntPtr window);

        [DllImport("csfml-graphics")]
        internal static extern void sfRenderWindow_drawSprite(IntPtr window, IntPtr sprite, IntPtr states);

        [DllImport("csfml-graphics")]
        internal static extern void sfRenderWindow_drawText(IntPtr window, IntPtr text, IntPtr states);

        [DllImport("csfml-graphics")]
        internal static extern void sfRenderWindow_drawCircleShape(IntPtr window, IntPtr shape, IntPtr states);

        [DllImport("csfml-graphics")]
        internal static extern void sfRenderWindow_drawConvexShape(IntPtr window, IntPtr shape, IntPtr states);
    }

    public class Texture
    {
        internal IntPtr CPointer;

        public Texture(string filename)
        {
            CPointer = sfTexture_createFromFile(filename, IntPtr.Zero);
            if (CPointer == IntPtr.Zero)
            {
                // A missing or unreadable file raises a plain Exception here; SFML.Net raises its
                // LoadingFailedException instead.
                throw new Exception("Failed to load texture from " + filename);
            }
        }

        public Texture(uint width, uint height)
        {
            // The result is not checked here, so a texture that cannot be created leaves CPointer
            // zero; SFML.Net throws LoadingFailedException in that case.
            CPointer = sfTexture_create(width, height);
        }

        public Vector2u Size
        {
            get { return sfTexture_getSize(CPointer); }
        }

        /// <summary>
        /// Replaces the whole texture with RGBA pixels; call it on the thread that draws.
        /// </summary>
        public void Update(byte[] pixels)
        {
            Vector2u size = Size;
            sfTexture_updateFromPixels(CPointer, pixels, size.X, size.Y, 0, 0);
        }

        [DllImport("csfml-graphics")]
        private static extern IntPtr sfTexture_create(uint width, uint height);

        [DllImport("csfml-graphics")]
        private static extern IntPtr sfTexture_createFromFile(string filename, IntPtr area);

        [DllImport("csfml-graphics")]
        private static extern Vector2u sfTexture_getSize(IntPtr texture);

        [DllImport("csfml-graphics")]
        private static extern void sfTexture_updateFromPixels(IntPtr texture, byte[] pixels, uint width, uint height, uint x, uint y);
    }

    public class Font
    {
        internal IntPtr CPointer;

        public Font(string filename)
        {
            CPointer = sfFont_createFromFile(filename);
            if (CPointer == IntPtr.Zero)
            {
                // As with Texture, failure raises a plain Exception here rather than SFML.Net's
                // LoadingFailedException.
                throw new Exception("Failed to load font from " + filename);
            }
        }

        [DllImport("csfml-graphics")]
        private static extern IntPtr sfFont_createFromFile(string filename);
    }

    public class Sprite : Drawable
    {
        private IntPtr CPointer;
        private Texture texture;

        public Sprite(Texture texture)
        {
            CPointer = sfSprite_create();
            Texture = texture;
        }

        public Texture Texture
        {
            get { return texture; }
            set
            {
                texture = value;
                // A null texture throws NullReferenceException here, whereas SFML.Net accepts
                // null. Passing true also resets the texture rect to the whole new texture on
                // every set; SFML.Net passes false and keeps the current rect.
                sfSprite_setTexture(CPointer, value.CPointer, true);
            }
        }

        public Vector2f Position
        {
            get { return sfSprite_getPosition(CPointer); }
            set { sfSprite_setPosition(CPointer, value); }
        }

        public Vector2f Scale
        {
            get { return sfSprite_getScale(CPointer); }
            set { sfSprite_setScale(CPointer, value); }
        }

        /// <summary>
        /// Origin, Rotation and Color can only be written in this stub; SFML.Net also lets them be
        /// read.
        /// </summary>
        public Vector2f Origin
        {
            set { sfSprite_setOrigin(CPointer, value); }
        }

        public float Rotation
        {
            set { sfSprite_setRotation(CPointer, value); }
        }

        public Color Color
        {
            set { sfSprite_setColor(CPointer, value); }
        }

        public IntRect TextureRect
        {
            get { return sfSprite_getTextureRect(CPointer); }
            set { sfSprite_setTextureRect(CPointer, value); }
        }

        public FloatRect GetLocalBounds()
        {
            return sfSprite_getLocalBounds(CPointer);
        }

        public void Draw(RenderTarget target)
        {
            // The target is cast to RenderWindow, so any other RenderTarget throws
            // InvalidCastException; SFML.Net's drawables also draw to a RenderTexture.
            RenderWindow.sfRenderWindow_drawSprite(((RenderWindow)target).CPointer, CPointer, IntPtr.Zero);
        }

        [DllImport("csfml-graphics")]
        private static extern IntPtr sfSprite_create();

        [DllImport("csfml-graphics")]
        private static extern void sfSprite_setTexture(IntPtr sprite, IntPtr texture, bool resetRect);

        [DllImport("csfml-graphics")]
        private static extern Vector2f sfSprite_getPosition(IntPtr sprite);

        [DllImport("csfml-graphics")]
        private static extern void sfSprite_setPosition(IntPtr sprite, Vector2f position);

        [DllImport("csfml-graphics")]
        private static extern Vector2f sfSprite_getScale(IntPtr sprite);

        [DllImport("csfml-graphics")]
        private static extern void sfSprite_setScale(IntPtr sprite, Vector2f scale);

        [DllImport("csfml-graphics")]
        private static extern void sfSprite_setOrigin(IntPtr sprite, Vector2f origin);

        [DllImport("csfml-graphics")]
        private static extern void sfSprite_setRotation(IntPtr sprite, float angle);

        [DllImport("csfml-graphics")]
        private static extern void sfSprite_setColor(IntPtr sprite, Color color);

        [DllImport("csfml-graphics")]
        private static extern IntRect sfSprite_getTextureRect(IntPtr sprite);

        [DllImport("csfml-graphics")]
        private static extern void sfSprite_setTextureRect(IntPtr sprite, IntRect rectangle);

        [DllImport("csfml-graphics")]
        private static extern FloatRect sfSprite_getLocalBounds(IntPtr sprite);
    }

    public class Text : Drawable
    {
        private IntPtr CPointer;
        private string displayedString;

        public Text(string str, Font font, uint characterSize)
        {
            CPointer = sfText_create();
            sfText_setFont(CPointer, font.CPointer);
            sfText_setCharacterSize(CPointer, characterSize);
            DisplayedString = str;
        }

        public string DisplayedString
        {
            get { return displayedString; }
            set
            {
                displayedString = value;
                sfText_setUnicodeString(CPointer, Utf32(value));
            }
        }

        public Color Color
        {
            get { return sfText_getFillColor(CPointer); }
            set { sfText_setFillColor(CPointer, value); }
        }

        public Vector2f Position
        {
            get { return sfText_getPosition(CPointer); }
            set { sfText_setPosition(CPointer, value); }
        }

        public FloatRect GetLocalBounds()
        {
            return sfText_getLocalBounds(CPointer);
        }

        public void Draw(RenderTarget target)
        {
            // As in Sprite.Draw, only a RenderWindow target works here.
            RenderWindow.sfRenderWindow_drawText(((RenderWindow)target).CPointer, CPointer, IntPtr.Zero);
        }

        /// <summary>
        /// The zero-terminated UTF-32 text that CSFML's unicode functions take.
        /// </summary>
        internal static uint[] Utf32(string str)
        {
            byte[] bytes = Encoding.UTF32.GetBytes(str + "\0");
            uint[] text = new uint[bytes.Length / 4];
            Buffer.BlockCopy(bytes, 0, text, 0, bytes.Length);
            return text;
        }

        [DllImport("csfml-graphics")]
        private static extern IntPtr sfText_create();

        [DllImport("csfml-graphics")]
        private static extern void sfText_setFont(IntPtr text, IntPtr font);

        [DllImport("csfml-graphics")]
        private static extern void sfText_setCharacterSize(IntPtr text, uint size);

        [DllImport("csfml-graphics")]
        private static extern void sfText_setUnicodeString(IntPtr text, uint[] str);

        [DllImport("csfml-graphics")]
        private static extern void sfText_setFillColor(IntPtr text, Color color);

        [DllImport("csfml-graphics")]
        private static extern Color sfText_getFillColor(IntPtr text);

        [DllImport("csfml-graphics")]
        private static extern Vector2f sfText_getPosition(IntPtr text);

        [DllImport("csfml-graphics")]
        private static extern void sfText_setPosition(IntPtr text, Vector2f position);

        [DllImport("csfml-graphics")]
        private static extern FloatRect sfText_getLocalBounds(IntPtr text);
    }

    public class CircleShape : Drawable
    {
        private IntPtr CPointer;

        public CircleShape(float radius)
        {
            CPointer = sfCircleShape_create();
            sfCircleShape_setRadius(CPointer, radius);
        }

        /// <summary>
        /// FillColor, OutlineColor, OutlineThickness, Origin and Position are write-only here,
        /// whereas SFML.Net lets each be read too.
        /// </summary>
        public Color FillColor
        {
            set { sfCircleShape_setFillColor(CPointer, value); }
        }

        public Color OutlineColor
        {
            set { sfCircleShape_setOutlineColor(CPointer, value); }
        }

        public float OutlineThickness
        {
            set { sfCircleShape_setOutlineThickness(CPointer, value); }
        }

        public Vector2f Origin
        {
            set { sfCircleShape_setOrigin(CPointer, value); }
        }

        public Vector2f Position
        {
            set { sfCircleShape_setPosition(CPointer, value); }
        }

        public FloatRect GetLocalBounds()
        {
            return sfCircleShape_getLocalBounds(CPointer);
        }

        public void Draw(RenderTarget target)
        {
            // Like Sprite.Draw, this accepts only a RenderWindow target.
            RenderWindow.sfRenderWindow_drawCircleShape(((RenderWindow)target).CPointer, CPointer, IntPtr.Zero);
        }

        [DllImport("csfml-graphics")]
        private static extern IntPtr sfCircleShape_create();

        [DllImport("csfml-graphics")]
        private static extern void sfCircleShape_setRadius(IntPtr shape, float radius);

        [DllImport("csfml-graphics")]
        private static extern void sfCircleShape_setFillColor(IntPtr shape, Color color);

        [DllImport("csfml-graphics")]
        private static extern void sfCircleShape_setOutlineColor(IntPtr shape, Color color);

        [DllImport("csfml-graphics")]
        private static extern void sfCircleShape_setOutlineThickness(IntPtr shape, float thickness);

        [DllImport("csfml-graphics")]
        private static extern void sfCircleShape_setOrigin(IntPtr shape, Vector2f origin);

        [DllImport("csfml-graphics")]
        private static extern void sfCircleShape_setPosition(IntPtr shape, Vector2f position);

        [DllImport("csfml-graphics")]
        private static extern FloatRect sfCircleShape_getLocalBounds(IntPtr shape);
    }

    public class ConvexShape : Drawable
    {
        private IntPtr CPointer;

        public ConvexShape(uint pointCount)
        {
            CPointer = sfConvexShape_create();
            sfConvexShape_setPointCount(CPointer, (UIntPtr)pointCount);
        }

        public void SetPoint(uint index, Vector2f point)
        {
            sfConvexShape_setPoint(CPointer, (UIntPtr)index, point);
        }

        public Color OutlineColor
        {
            set { sfConvexShape_setOutlineColor(CPointer, value); }
        }

        public float OutlineThickness
        {
            set { sfConvexShape_setOutlineThickness(CPointer, value); }
        }

        public void Draw(RenderTarget target)
        {
            // Like Sprite.Draw, this accepts only a RenderWindow target.
            RenderWindow.sfRenderWindow_drawConvexShape(((RenderWindow)target).CPointer, CPointer, IntPtr.Zero);
        }

        [DllImport("csfml-graphics")]
        private static extern IntPtr sfConvexShape_create();

        [DllImport("csfml-graphics")]
        private static extern void sfConvexShape_setPointCount(IntPtr shape, UIntPtr count);

        [DllImport("csfml-graphics")]
        private static extern void sfConvexShape_setPoint(IntPtr shape, UIntPtr index, Vector2f point);

        [DllImport("csfml-graphics")]
        private static extern void sfConvexShape_setOutlineColor(IntPtr shape, Color color);

        [DllImport("csfml-graphics")]
        private static extern void sfConvexShape_setOutlineThickness(IntPtr shape, float thickness);
    }
}
