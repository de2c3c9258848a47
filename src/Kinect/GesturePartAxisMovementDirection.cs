/*
 * Detects a fast move of one joint along one screen axis. It keeps a ring buffer of the joint's
 * past positions, sampled once per recognitionFrequencyInS seconds, and compares the current
 * position with each stored one. Initialize must run before the first UpdateSkeletonData, because
 * it allocates the buffer. Reset empties the history but keeps the buffer and the sampling timer.
 */
using Microsoft.Kinect;
using System;
using SFML.Window;
namespace KinectArtillery.Main.Kinect
{
   public class GesturePartAxisMovementDirection : GesturePart
   {
      readonly JointType jointType;
      readonly Axis axis;
      readonly float targetOffsetValue;
      /// <summary>
      /// Seconds between stored samples; the buffer covers about maxTimeInS of history.
      /// </summary>
      readonly float recognitionFrequencyInS;
      /// <summary>
      /// Sign of targetOffsetValue: +1 needs growth along the axis, -1 needs a decrease, and 0
      /// never matches.
      /// </summary>
      readonly int direction;

      float[] values;
      /// <summary>
      /// Slot holding the newest sample; it moves forward once per sampling period.
      /// </summary>
      int runningIndex;
      /// <summary>
      /// Number of periods sampled so far; comparisons are capped at the buffer length.
      /// </summary>
      int count;
      float nextIndexTime;

      public GesturePartAxisMovementDirection(JointType jointType, Axis axis, float targetOffsetValue, float recognitionFrequencyInS)
      {
         this.jointType = jointType;
         this.axis = axis;
         this.targetOffsetValue = targetOffsetValue;
         this.recognitionFrequencyInS = recognitionFrequencyInS;
         direction = Math.Sign(targetOffsetValue);
         // The first slot advance comes one full period after construction.
         nextIndexTime = recognitionFrequencyInS;
      }

      public void Initialize(float maxTimeInS)
      {
         // Example: maxTimeInS 1 with a period of 0.25 gives 4 slots, so the oldest comparison
         // reaches back about one second.
         int size = (int) Math.Ceiling(maxTimeInS / recognitionFrequencyInS);
         values = new float[size];
      }

      public void Reset()
      {
         runningIndex = 0;
         count = 0;
      }

      public bool UpdateSkeletonData(float deltaTime, KinectSensor kinect, Skeleton data, DepthImageFrame depthFrame, out bool broken)
      {
         broken = false;
         // Dividing by the joint's depth Z shrinks the needed screen movement for a distant
         // player, e.g. a target of 0.2 at Z = 2 becomes 0.1.
         float offset = targetOffsetValue / data.Joints[jointType].Position.Z;
         var pos = KinectHelper.GetDisplayPosition(kinect, data, jointType, KinectHelper.CameraType.Depth);
         float currentValue = GetValue(pos);
         // The current slot is overwritten every frame, so it always holds the latest value until
         // the index moves on.
         values[runningIndex] = currentValue;
         if (count > 0)
         {
            // With no earlier samples (count 0) the check is skipped entirely.
            int checkCount = Math.Min(count, values.Length);
            int tempIndex = runningIndex;
            for (int i = 0; i < checkCount; i++)
            {
               // Walks backwards from the newest slot, wrapping from 0 to the last slot.
               tempIndex--;
               if (tempIndex < 0)
               {
                  tempIndex = values.Length - 1;
               }
               var value = values[tempIndex];
               // Example with direction +1 and offset 0.1: a stored 0.30 against a current 0.45
               // differs by 0.15 >= 0.1, so it matches. With a negative target the difference must
               // be at or below the negative offset.
               if (direction > 0 && currentValue - value >= offset ||
                  direction < 0 && currentValue - value <= offset)
               {
                  // Returning here skips the timer below, so no sample is stored on the frame that
                  // matches.
                  return true;
               }
            }
         }

         nextIndexTime -= deltaTime;
         // A long frame can span several periods; each one advances the slot and fills it with the
         // current value.
         while (nextIndexTime <= 0)
         {
            nextIndexTime += recognitionFrequencyInS;
            runningIndex++;
            if (runningIndex >= values.Length)
            {
               runningIndex -= values.Length;
            }
            values[runningIndex] = currentValue;
            count++;
         }

         return false;
      }

      public float GetValue(Vector2f v)
      {
         // Any axis other than X reads Y.
         return axis == Axis.X ? v.X : v.Y;
      }

      public GesturePart ClonePrototype()
      {
         // The copy has the same settings but no buffer, so Initialize must be called on it before
         // use.
         return new GesturePartAxisMovementDirection(jointType, axis, targetOffsetValue, recognitionFrequencyInS);
      }
   }
}
