// Plain stand-in for the Kinect SDK 1.x's skeleton types, with only the members that Kinect
// Artillery calls.
using System;

namespace Microsoft.Kinect
{
    /// <summary>
    /// The SDK's 20 joints, in its order.
    /// </summary>
    public enum JointType
    {
        HipCenter,
        Spine,
        ShoulderCenter,
        Head,
        ShoulderLeft,
        ElbowLeft,
        WristLeft,
        HandLeft,
        ShoulderRight,
        ElbowRight,
        WristRight,
        HandRight,
        HipLeft,
        KneeLeft,
        AnkleLeft,
        FootLeft,
        HipRight,
        KneeRight,
        AnkleRight,
        FootRight
    }

    public enum SkeletonTrackingState
    {
        NotTracked,
        PositionOnly,
        Tracked
    }

    /// <summary>
    /// A place in skeleton space, in metres: X to the right of the picture, Y up, Z away from the
    /// sensor.
    /// </summary>
    public struct SkeletonPoint
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
    }

    public struct Joint
    {
        public SkeletonPoint Position { get; set; }
    }

    public class JointCollection
    {
        private readonly Joint[] joints = new Joint[20];

        public Joint this[JointType jointType]
        {
            get { return joints[(int)jointType]; }
            set { joints[(int)jointType] = value; }
        }
    }

    public class Skeleton
    {
        public int TrackingId { get; set; }
        public SkeletonTrackingState TrackingState { get; set; }
        public JointCollection Joints { get; set; } = new JointCollection();

        public SkeletonPoint Position
        {
            get { return Joints[JointType.HipCenter].Position; }
        }
    }

    /// <summary>
    /// The six skeleton slots of one frame.
    /// </summary>
    public class SkeletonFrame : IDisposable
    {
        private readonly Skeleton[] skeletons;

        public SkeletonFrame(Skeleton[] skeletons)
        {
            this.skeletons = skeletons;
        }

        public int SkeletonArrayLength
        {
            get { return skeletons.Length; }
        }

        public void CopySkeletonDataTo(Skeleton[] skeletonData)
        {
            Array.Copy(skeletons, skeletonData, skeletons.Length);
        }

        public void Dispose()
        { }
    }
}
