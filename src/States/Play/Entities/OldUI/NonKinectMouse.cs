/*
 * Turns SFML window mouse events into the WrappedMouse events, reporting positions in the window's
 * current view coordinates rather than raw pixels. Press and release are forwarded for the left
 * button only, while moves are forwarded whatever the buttons. The constructor attaches the
 * handlers to the window, and TearDown must detach them once the mouse is no longer used.
 */
using KinectTetris;
using SFML.Graphics;
using SFML.Window;

namespace KinectArtillery.Main.States.Play.Entities.OldUI
{
    public class NonKinectMouse : WrappedMouse
    {
        public event MouseButtonPressedDelegate EventMouseButtonPressed;
        public event MouseButtonReleasedDelegate EventMouseButtonReleased;
        public event MouseMovedDelegate EventMouseMoved;

        RenderWindow window;

        public NonKinectMouse(RenderWindow window)
        {
            this.window = window;
            window.MouseButtonPressed += OnMouseButtonPressed;
            window.MouseButtonReleased += OnMouseButtonReleased;
            window.MouseMoved += OnMouseMoved;
        }

        public void TearDown()
        {
            window.MouseButtonPressed -= OnMouseButtonPressed;
            window.MouseButtonReleased -= OnMouseButtonReleased;
            window.MouseMoved -= OnMouseMoved;
        }

        void OnMouseButtonPressed(object sender, MouseButtonEventArgs e)
        {
            if(e.Button != SFML.Window.Mouse.Button.Left)
            {
                return;
            }

            // Mapping runs only when someone is subscribed, and the coordinates are truncated to
            // int.
            if(EventMouseButtonPressed != null)
            {
                // MapPixelToCoords uses the view set at the moment of the event, so a scrolled or
                // zoomed view changes the reported point.
                var mousePos = window.MapPixelToCoords(new Vector2i(e.X, e.Y));
                EventMouseButtonPressed((int)mousePos.X, (int)mousePos.Y);
            }
        }

        void OnMouseButtonReleased(object sender, MouseButtonEventArgs e)
        {
            if (e.Button != SFML.Window.Mouse.Button.Left)
            {
                return;
            }

            if (EventMouseButtonReleased != null)
            {
                var mousePos = window.MapPixelToCoords(new Vector2i(e.X, e.Y));
                EventMouseButtonReleased((int)mousePos.X, (int)mousePos.Y);
            }
        }

        void OnMouseMoved(object sender, MouseMoveEventArgs e)
        {
            if(EventMouseMoved != null)
            {
                var mousePos = window.MapPixelToCoords(new Vector2i(e.X, e.Y));
                EventMouseMoved((int)mousePos.X, (int)mousePos.Y);
            }
        }

        /// <summary>
        /// Polls the live mouse position instead of waiting for an event, with the same view
        /// mapping as the handlers but without truncation.
        /// </summary>
        public Vector2f Pos
        {
            get
            {
                // The mouse position, relative to the given window
                return window.MapPixelToCoords(Mouse.GetPosition(window));
            }
        }
    }
}
