// Stand-in for SFML.Net's SFML.Window namespace (2.1 API): our own thin P/Invoke layer over
// Debian's CSFML 2.5 (libcsfml-window), with only the members that Kinect Artillery calls.
using System;
using System.Runtime.InteropServices;

namespace SFML.Window
{
    [StructLayout(LayoutKind.Sequential)]
    public struct Vector2f
    {
        public float X;
        public float Y;

        public Vector2f(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static Vector2f operator +(Vector2f v1, Vector2f v2)
        {
            return new Vector2f(v1.X + v2.X, v1.Y + v2.Y);
        }

        public static Vector2f operator -(Vector2f v1, Vector2f v2)
        {
            return new Vector2f(v1.X - v2.X, v1.Y - v2.Y);
        }

        public static Vector2f operator /(Vector2f v, float x)
        {
            return new Vector2f(v.X / x, v.Y / x);
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct Vector2i
    {
        public int X;
        public int Y;

        public Vector2i(int x, int y)
        {
            X = x;
            Y = y;
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct Vector2u
    {
        public uint X;
        public uint Y;
    }

    [Flags]
    public enum Styles
    {
        None = 0,
        Titlebar = 1,
        Resize = 2,
        Close = 4,
        Fullscreen = 8,
        Default = Titlebar | Resize | Close
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct VideoMode
    {
        public uint Width;
        public uint Height;
        public uint BitsPerPixel;

        public VideoMode(uint width, uint height)
        {
            Width = width;
            Height = height;
            BitsPerPixel = 32;
        }

        public static VideoMode DesktopMode
        {
            get
            {
                XThreads.Init();
                return sfVideoMode_getDesktopMode();
            }
        }

        [DllImport("csfml-window")]
        private static extern VideoMode sfVideoMode_getDesktopMode();
    }

    /// <summary>
    /// Xlib must be told before its first call that several threads use it: the game sets the
    /// cursor and plays sounds from the sensor's thread too.
    /// </summary>
    internal static class XThreads
    {
        static XThreads()
        {
            XInitThreads();
        }

        public static void Init()
        { }

        [DllImport("libX11.so.6")]
        private static extern int XInitThreads();
    }

    public static class Keyboard
    {
        /// <summary>
        /// CSFML's key codes, in their order, up to Escape.
        /// </summary>
        public enum Key
        {
            Unknown = -1,
            /// <summary>
            /// Keys after Escape in CSFML's order have no name here and arrive as bare numbers,
            /// whereas SFML.Net names every key.
            /// </summary>
            A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
            Num0, Num1, Num2, Num3, Num4, Num5, Num6, Num7, Num8, Num9,
            Escape
        }
    }

    public static class Mouse
    {
        public enum Button
        {
            Left,
            Right,
            Middle,
            XButton1,
            XButton2
        }

        public static Vector2i GetPosition(Window relativeTo)
        {
            return relativeTo.InternalGetMousePosition();
        }
    }

    /// <summary>
    /// Only the key code is carried here; SFML.Net's KeyEventArgs also reports Alt, Control, Shift
    /// and System.
    /// </summary>
    public class KeyEventArgs : EventArgs
    {
        public Keyboard.Key Code;

        public KeyEventArgs(Keyboard.Key code)
        {
            Code = code;
        }
    }

    public class MouseButtonEventArgs : EventArgs
    {
        public Mouse.Button Button;
        public int X;
        public int Y;

        public MouseButtonEventArgs(Mouse.Button button, int x, int y)
        {
            Button = button;
            X = x;
            Y = y;
        }
    }

    public class MouseMoveEventArgs : EventArgs
    {
        public int X;
        public int Y;

        public MouseMoveEventArgs(int x, int y)
        {
            X = x;
            Y = y;
        }
    }

    /// <summary>
    /// CSFML's sfEvent union: the type, then at most five ints of data.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct Event
    {
        public int Type;
        public int A;
        public int B;
        public int C;
        public int D;
        public int E;
        public int F;
        public int G;
    }

    /// <summary>
    /// A window and its events; the render window in SFML.Graphics does the native calls.
    /// </summary>
    public abstract class Window
    {
        public event EventHandler Closed;
        public event EventHandler<KeyEventArgs> KeyPressed;
        public event EventHandler<KeyEventArgs> KeyReleased;
        public event EventHandler<MouseButtonEventArgs> MouseButtonPressed;
        public event EventHandler<MouseButtonEventArgs> MouseButtonReleased;
        public event EventHandler<MouseMoveEventArgs> MouseMoved;

        protected Window()
        {
            XThreads.Init();
        }

        public abstract bool IsOpen();

        internal abstract bool PollEvent(out Event e);

        internal abstract Vector2i InternalGetMousePosition();

        /// <summary>
        /// Raises the handlers of every event that is waiting, on the calling thread.
        /// </summary>
        public void DispatchEvents()
        {
            Event e;
            while (PollEvent(out e))
            {
                // Only closing, key presses and releases, mouse button presses and releases, and
                // mouse moves raise an event here. Every other event type, such as a resize, a
                // focus change, text entry or the mouse wheel, is polled and dropped, whereas
                // SFML.Net raises events for those too.
                switch (e.Type)
                {
                    case 0:
                        Closed?.Invoke(this, EventArgs.Empty);
                        break;
                    case 5:
                        KeyPressed?.Invoke(this, new KeyEventArgs((Keyboard.Key)e.A));
                        break;
                    case 6:
                        KeyReleased?.Invoke(this, new KeyEventArgs((Keyboard.Key)e.A));
                        break;
                    case 9:
                        MouseButtonPressed?.Invoke(this, new MouseButtonEventArgs((Mouse.Button)e.A, e.B, e.C));
                        break;
                    case 10:
                        MouseButtonReleased?.Invoke(this, new MouseButtonEventArgs((Mouse.Button)e.A, e.B, e.C));
                        break;
                    case 11:
                        MouseMoved?.Invoke(this, new MouseMoveEventArgs(e.A, e.B));
                        break;
                }
            }
        }
    }
}
