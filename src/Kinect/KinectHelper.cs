using Microsoft.Kinect;
using SFML.Window;

namespace KinectArtillery.Main.Kinect
{
    /// <summary>
    /// Places skeleton joints in the sensor's images.
    /// </summary>
    public static class KinectHelper
    {
        /// <summary>
        /// The image a joint is placed in; only the depth image is used.
        /// </summary>
        public enum CameraType
        {
            Depth
        }

        /// <summary>
        /// The joint's place in the 640x480 depth image, as fractions 0..1 of its width and
        /// height; callers scale them by the size they draw at.
        /// </summary>
        public static Vector2f GetDisplayPosition(KinectSensor kinect, Skeleton skeleton, JointType jointType, CameraType cameraType)
        {
            DepthImagePoint point = kinect.CoordinateMapper.MapSkeletonPointToDepthPoint(skeleton.Joints[jointType].Position, DepthImageFormat.Resolution640x480Fps30);
            return new Vector2f(point.X / 640f, point.Y / 480f);
        }
    }
}
