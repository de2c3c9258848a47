/*
 * Abstracts a mouse source. It raises press, release and move events with integer coordinates,
 * exposes the current position, and has a TearDown method; the delegates below declare those
 * signatures.
 */
using SFML.Graphics;
namespace KinectArtillery.Main.States.Play.Entities.OldUI {

    public interface WrappedMouse {
        event MouseButtonPressedDelegate EventMouseButtonPressed;
        event MouseButtonReleasedDelegate EventMouseButtonReleased;
        event MouseMovedDelegate EventMouseMoved;

        SFML.Window.Vector2f Pos { get; }

        void TearDown();
    }
    public delegate void MouseButtonPressedDelegate(int x, int y);
    public delegate void MouseButtonReleasedDelegate(int x, int y);
    public delegate void MouseMovedDelegate(int x, int y);
}
