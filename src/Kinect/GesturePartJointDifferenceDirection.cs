/*
 * Checks a posture instead of a movement: the offset between two joints along one screen axis,
 * scaled by their mean depth, must fall in an inclusive range. It keeps no state, so Initialize
 * and Reset do nothing and every frame is judged on its own.
 */
using Microsoft.Kinect;
using SFML.Window;

namespace KinectArtillery.Main.Kinect
{
   public class GesturePartJointDifferenceDirection : GesturePart
   {
      readonly JointType jointIdFrom;
      readonly JointType jointIdTo;
      readonly Axis axis;
      readonly float minimalValueInclusive;
      readonly float maximalValueInclusive;

      public GesturePartJointDifferenceDirection(JointType jointIdFrom, JointType jointIdTo, Axis axis, float minimalValueInclusive, float maximalValueInclusive)
      {
         this.jointIdFrom = jointIdFrom;
         this.jointIdTo = jointIdTo;
         this.axis = axis;
         this.minimalValueInclusive = minimalValueInclusive;
         this.maximalValueInclusive = maximalValueInclusive;
      }

      public void Initialize(float maxTimeInS)
      {
      }

      public void Reset()
      {
      }

      public bool UpdateSkeletonData(float deltaTime, KinectSensor kinect, Skeleton data, DepthImageFrame depthFrame, out bool broken)
      {
         broken = false;
         var posFrom = KinectHelper.GetDisplayPosition(kinect, data, jointIdFrom, KinectHelper.CameraType.Depth);
         var posTo = KinectHelper.GetDisplayPosition(kinect, data, jointIdTo, KinectHelper.CameraType.Depth);
         float from = GetValue(posFrom);
         float to = GetValue(posTo);

         // Mean depth of both joints, used to scale the screen difference.
         float z = (data.Joints[jointIdFrom].Position.Z + data.Joints[jointIdTo].Position.Z) / 2;
         // Multiplying by depth offsets the smaller screen offsets of a player who stands farther
         // away. Example: from 0.4, to 0.5 and mean Z 2 give 0.2, which passes the range [0.1,
         // 0.3].
         float diff = (to - from) * z;
         // Both bounds are inclusive; the sign of diff depends on the order of the two joints.
         return minimalValueInclusive <= diff && diff <= maximalValueInclusive;
      }

      public float GetValue(Vector2f v)
      {
         return axis == Axis.X ? v.X : v.Y;
      }

      public GesturePart ClonePrototype()
      {
         return new GesturePartJointDifferenceDirection(jointIdFrom, jointIdTo, axis, minimalValueInclusive, maximalValueInclusive);
      }
   }
}
