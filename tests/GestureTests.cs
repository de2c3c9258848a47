using System;
using KinectArtillery.Main.Kinect;
using Microsoft.Kinect;
using Xunit;

namespace Tests
{
    public class GestureTests
    {
        private readonly KinectSensor kinect = GameFixture.Instance.Sensor;

        /// <summary>
        /// A right hand above the head moving right: both kinds of gesture part.
        /// </summary>
        private static Gesture RaisedSwipe()
        {
            var gesture = new Gesture(1, 1f, "raised swipe");
            gesture.AddGesturePart(new GesturePartJointDifferenceDirection(JointType.Head, JointType.HandRight, Axis.Y, -1f, -0.1f));
            gesture.AddGesturePart(new GesturePartAxisMovementDirection(JointType.HandRight, Axis.X, 0.2f, 0.25f));
            return gesture;
        }

        /// <summary>
        /// The right forearm points up, the hand 0.2 m over the head, shifted to the right.
        /// </summary>
        private static Skeleton Hand(float shift, float forearm = (float)Math.PI * 1.5f)
        {
            return Frames.Body(1, shift, 0, (float)Math.PI / 2, (float)Math.PI * 1.5f, forearm);
        }

        /// <summary>
        /// EventGestureFound is raised while all parts hold, and not otherwise.
        /// </summary>
        [Fact]
        public void GestureDetectorReportsAGestureWhoseAllPartsHold()
        {
            Func<Skeleton[], int> found = skeletons =>
            {
                var detector = new GestureDetector(kinect);
                detector.AddGesture(RaisedSwipe());
                int count = 0;
                detector.EventGestureFound += (data, gesture, gestureDetector) => count++;
                foreach (Skeleton skeleton in skeletons)
                {
                    detector.UpdateSkeletonData(skeleton, null);
                }
                return count;
            };

            Assert.Equal(1, found(new[] { Hand(0), Hand(0.3f) }));
            Assert.Equal(0, found(new[] { Hand(0), Hand(0) }));
            Assert.Equal(0, found(new[] { Hand(0, (float)Math.PI / 2), Hand(0.3f, (float)Math.PI / 2) }));

            // An untracked skeleton resets the gestures and leaves no sample behind.
            Skeleton lost = Hand(0);
            lost.TrackingState = SkeletonTrackingState.NotTracked;
            Assert.Equal(0, found(new[] { lost, Hand(0.3f) }));
        }

        /// <summary>
        /// The movement counts only within the gesture's time and in the offset's direction.
        /// </summary>
        [Fact]
        public void AxisMovementCountsWithinTheTimeAndInItsDirection()
        {
            Func<float, float, bool> moved = (seconds, shift) =>
            {
                Gesture gesture = RaisedSwipe();
                bool completed = false;
                for (float time = 0; time <= seconds + 0.01f; time += 0.25f)
                {
                    completed |= gesture.UpdateSkeletonData(0.25f, kinect, Hand(shift * time / seconds), null);
                }
                return completed;
            };

            Assert.True(moved(0.5f, 0.3f));
            Assert.False(moved(2f, 0.3f));
            Assert.False(moved(0.5f, -0.3f));
        }
    }
}
