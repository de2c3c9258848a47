using KinectArtillery.Main.States.Play.Entities;
using Microsoft.Kinect;
using SFML.Graphics;
using System.Linq;

namespace KinectArtillery.Main.States.Play
{
    /**
     * Used to read players position from kinect input.
     */
    public interface PlayerInputController
    {
        void TearDown();
        /// <summary>
        /// playerNumber counts from 0; PlayState checks players 0 and 1.
        /// </summary>
        bool IsPlayerReady(int playerNumber);

        /// <summary>
        /// Called once per frame between the background and the entities.
        /// </summary>
        void Draw(RenderTarget renderTarget);
    }
}
