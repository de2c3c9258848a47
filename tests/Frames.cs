using System;
using System.Globalization;
using System.Linq;
using Microsoft.Kinect;

namespace Tests
{
    /// <summary>
    /// People for the sensor stand-in: a body standing 2.6 m away, its arms given as screen angles
    /// in radians (0 right, PI/2 down) of the upper arm and the forearm.
    /// </summary>
    public static class Frames
    {
        /// <summary>
        /// An angle of PI/2 gives cos 0 and sin 1, so an arm at DOWN hangs straight under its
        /// shoulder, its elbow 0.28 m lower.
        /// </summary>
        public const float DOWN = (float)Math.PI / 2;

        public static Skeleton Body(int id, float x, float leftUpperArm = DOWN, float leftForearm = DOWN, float rightUpperArm = DOWN, float rightForearm = DOWN)
        {
            var skeleton = new Skeleton { TrackingId = id, TrackingState = SkeletonTrackingState.Tracked };
            Action<JointType, float, float> set = (joint, jointX, y) =>
                skeleton.Joints[joint] = new Joint { Position = new SkeletonPoint { X = jointX, Y = y, Z = 2.6f } };
            set(JointType.HipCenter, x, -0.1f);
            set(JointType.Spine, x, 0.15f);
            set(JointType.ShoulderCenter, x, 0.45f);
            set(JointType.Head, x, 0.65f);
            // Side -1 places the left joints at x minus the offsets, and side 1 places the right
            // joints at x plus them.
            foreach (int side in new[] { -1, 1 })
            {
                set(side < 0 ? JointType.HipLeft : JointType.HipRight, x + side * 0.1f, -0.15f);
                set(side < 0 ? JointType.KneeLeft : JointType.KneeRight, x + side * 0.12f, -0.55f);
                set(side < 0 ? JointType.AnkleLeft : JointType.AnkleRight, x + side * 0.12f, -0.9f);
                set(side < 0 ? JointType.FootLeft : JointType.FootRight, x + side * 0.14f, -0.95f);

                float upperArm = side < 0 ? leftUpperArm : rightUpperArm;
                float forearm = side < 0 ? leftForearm : rightForearm;
                // Y subtracts the sine because skeleton Y grows upward while the angles grow down
                // the screen. For a left arm with both angles at DOWN, the shoulder is at (x-0.18,
                // 0.42), the elbow at (x-0.18, 0.14), the wrist at (x-0.18, -0.11) and the hand at
                // (x-0.18, -0.19).
                float elbowX = x + side * 0.18f + 0.28f * (float)Math.Cos(upperArm);
                float elbowY = 0.42f - 0.28f * (float)Math.Sin(upperArm);
                float wristX = elbowX + 0.25f * (float)Math.Cos(forearm);
                float wristY = elbowY - 0.25f * (float)Math.Sin(forearm);
                set(side < 0 ? JointType.ShoulderLeft : JointType.ShoulderRight, x + side * 0.18f, 0.42f);
                set(side < 0 ? JointType.ElbowLeft : JointType.ElbowRight, elbowX, elbowY);
                set(side < 0 ? JointType.WristLeft : JointType.WristRight, wristX, wristY);
                set(side < 0 ? JointType.HandLeft : JointType.HandRight, wristX + 0.08f * (float)Math.Cos(forearm), wristY - 0.08f * (float)Math.Sin(forearm));
            }
            return skeleton;
        }

        /// <summary>
        /// One line of a recording for the sensor stand-in.
        /// </summary>
        public static string Line(int frames, params Skeleton[] people)
        {
            // The line holds the frame count, then for each person its TrackingId and the X Y Z of
            // joints 0 to 19 in JointType order, then a newline. InvariantCulture keeps the
            // decimal point a dot whatever the machine's locale. Each person therefore adds 61
            // numbers after the count.
            return frames + " " + string.Join(" ", people.Select(person => person.TrackingId + " " + string.Join(" ",
                Enumerable.Range(0, 20).Select(joint => person.Joints[(JointType)joint].Position)
                    .Select(p => string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", p.X, p.Y, p.Z))))) + "\n";
        }
    }
}
