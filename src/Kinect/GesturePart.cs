using Microsoft.Kinect;
using KinectArtillery.Main.States.Play;
using KinectArtillery.Main.Kinect;

namespace KinectArtillery.Main.Kinect
{
    /**
    * Information describing a gesture.
    */
    public interface GesturePart
    {
        /** Perform initialization steps. */
        void Initialize(float maxTimeInS);

        /** Reset gesture to it's initial state. */
        void Reset();

        /// <summary>
        /// Returns true once the gesture is complete. broken reports that the gesture has to start
        /// over.
        /// </summary>
        bool UpdateSkeletonData(float deltaTime, KinectSensor kinect, Skeleton data, DepthImageFrame depthFrame, out bool broken);

        /** Clones SkeletonGesturePart so they can be saved in prototypes. */
        GesturePart ClonePrototype();
    }
}
