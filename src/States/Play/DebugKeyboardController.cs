/*
 * Listens to key press and release events on a window on behalf of a PlayState; the press handler
 * only reads the key code from the event args, and TearDown must be called to detach both handlers
 * from the window.
 */
using System;
using SFML.Window;

namespace KinectArtillery.Main.States.Play
{
    public class DebugKeyboardController
    {
        protected Window window;
        protected PlayState playState;

        public DebugKeyboardController(Window window, PlayState playState)
        {
            this.window = window;
            this.playState = playState;
            window.KeyPressed += OnKeyPressed;
            window.KeyReleased += OnKeyReleased;
        }

        public void TearDown()
        {
            window.KeyPressed -= OnKeyPressed;
            window.KeyReleased -= OnKeyReleased;
        }

        private void OnKeyPressed(object sender, EventArgs args)
        {
            var e = (KeyEventArgs)args;
            Keyboard.Key pressedKey = e.Code;
        }

        private void OnKeyReleased(object sender, EventArgs args)
        {
        }
    }
}
