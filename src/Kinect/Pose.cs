using System;
using System.Collections.Generic;
using KinectArtillery.Main.Helper;
using KinectTetris;
using Microsoft.Kinect;
using SFML.Window;

namespace KinectArtillery.Main.Kinect
{
    /// <summary>
    /// A held body pose: the angles of some bones, measured in depth image pixels with
    /// Extensions.GetAngleTo as Player measures the forearm (radians, 0 pointing right, 1.5 PI
    /// pointing up).
    /// </summary>
    public class Pose
    {
        private class Bone
        {
            public JointType From;
            public JointType To;
            public float Angle;
            public float Tolerance;
        }

        public int Id { get; private set; }

        public string Name { get; private set; }

        private readonly float angleTolerance;
        private readonly float minProbability;
        private readonly int trackingId;

        private readonly List<Bone> bones;

        /// <summary>
        /// angleTolerance: how far in radians each bone may be off its angle. minProbability: the
        /// least probability (1 for every angle exact, 0 for every angle off by the tolerance)
        /// that counts as held. trackingId: only this person can hold the pose, -1 for anyone.
        /// </summary>
        public Pose(int id, float angleTolerance, float minProbability, int trackingId, string name)
        {
            Id = id;
            Name = name;
            this.angleTolerance = angleTolerance;
            this.minProbability = minProbability;
            this.trackingId = trackingId;

            bones = new List<Bone>();
        }

        /// <summary>
        /// Adds both arms: the upper arms from shoulder to elbow, the forearms from elbow to wrist.
        /// tolerance: the angle tolerance for these bones, a negative value takes the pose's.
        /// </summary>
        public Pose AddFullArmPose(float leftUpperArm, float leftForearm, float rightUpperArm, float rightForearm, float tolerance)
        {
            AddBone(JointType.ShoulderLeft, JointType.ElbowLeft, leftUpperArm, tolerance);
            AddBone(JointType.ElbowLeft, JointType.WristLeft, leftForearm, tolerance);
            AddBone(JointType.ShoulderRight, JointType.ElbowRight, rightUpperArm, tolerance);
            AddBone(JointType.ElbowRight, JointType.WristRight, rightForearm, tolerance);
            return this;
        }

        private void AddBone(JointType from, JointType to, float angle, float tolerance)
        {
            bones.Add(new Bone { From = from, To = to, Angle = angle, Tolerance = tolerance < 0 ? angleTolerance : tolerance });
        }

        /// <summary>
        /// True when every bone lies within its tolerance and the probability, 1 less the mean
        /// share of the tolerances used, reaches the least probability.
        /// </summary>
        public bool IsHeldBy(KinectSensor kinect, Skeleton skeleton, out float probability)
        {
            probability = 0;
            if (trackingId != -1 && trackingId != skeleton.TrackingId)
            {
                return false;
            }

            float used = 0;
            foreach (Bone bone in bones)
            {
                float angle = Extensions.GetAngleTo(GetPosition(kinect, skeleton, bone.From), GetPosition(kinect, skeleton, bone.To));
                float difference = Math.Abs(angle - bone.Angle) % MathHelper.FULL_ANGLE_RAD;
                difference = Math.Min(difference, MathHelper.FULL_ANGLE_RAD - difference);
                if (difference > bone.Tolerance)
                {
                    return false;
                }
                used += difference / bone.Tolerance;
            }

            probability = 1 - used / bones.Count;
            return probability >= minProbability;
        }

        /// <summary>
        /// The joint in pixels of the 640x480 depth image, as Player scales it.
        /// </summary>
        private static Vector2f GetPosition(KinectSensor kinect, Skeleton skeleton, JointType jointType)
        {
            Vector2f position = KinectHelper.GetDisplayPosition(kinect, skeleton, jointType, KinectHelper.CameraType.Depth);
            return new Vector2f(position.X * 640, position.Y * 480);
        }
    }
}
