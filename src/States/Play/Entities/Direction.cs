/*
 * Defines two direction values, Right and Left, in the play entities namespace.
 */
using SFML.Window;
using SFML.Graphics;
using KinectArtillery.Main.States.Play;
using Microsoft.Kinect;

namespace KinectArtillery.Main.States.Play.Entities
{
    public enum Direction
    {
        Right,
        Left
    };

}
