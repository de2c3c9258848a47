/*
 * Enumerates two axis values, X and Y, for this namespace.
 */
namespace KinectArtillery.Main.Kinect
{
    public enum Axis
    {
        X,
        Y
    }
}
