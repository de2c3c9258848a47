using System;
using KinectArtillery.Main;
using KinectArtillery.Main.Kinect;
using KinectArtillery.Main.States.Play.Entities;
using Microsoft.Kinect;
using Xunit;

namespace Tests
{
    public class KinectTests
    {
        private readonly GameFixture fixture = GameFixture.Instance;

        /// <summary>
        /// Without a sensor the controller is not ready and says why in the no-Kinect
        /// texts; looking again finds a sensor that has come.
        /// </summary>
        [Fact]
        public void NoSensorGivesTheNoKinectTextsAndRetryLooksAgain()
        {
            string recording = Environment.GetEnvironmentVariable("KINECT_RECORDING");
            var controller = new KinectController();
            try
            {
                Environment.SetEnvironmentVariable("KINECT_RECORDING", null);
                controller.RegisterKinect();
                Assert.False(controller.Ready);
                Assert.Equal("No Kinect found", controller.LastErrorMessageTitle);
                Assert.Equal(Locale.Get(Locale.KINECT_ERROR_NO_KINECT_FOUND), controller.LastErrorMessage);
                Assert.StartsWith("No Kinect found.", controller.LastErrorMessage);
            }
            finally
            {
                Environment.SetEnvironmentVariable("KINECT_RECORDING", recording);
            }

            controller.RegisterKinect();
            controller.TearDown();
            Assert.True(controller.Ready);
            Assert.Same(fixture.Sensor, controller.Kinect);
        }

        /// <summary>
        /// A player keeps its person by tracking id wherever the person stands in the frame, the
        /// leftmost player on screen gets Order 0, and a lost person frees the player for a new one.
        /// </summary>
        [Fact]
        public void FrameTrackingKeepsPeopleOrdersThemAndFreesLostOnes()
        {
            fixture.NewMatch();
            var players = (Player[])GameFixture.Get(fixture.Controller, "players");
            Assert.Equal(0, players[0].Order);

            fixture.Send(Frames.Body(2, -0.9f), Frames.Body(1, 0.9f));
            Assert.Equal(1, players[0].SkeletonData.TrackingId);
            Assert.Equal(1, players[0].SkeletonIndex);
            Assert.Equal(1, players[0].Order);
            Assert.Equal(0, players[1].Order);

            fixture.Send(Frames.Body(2, -0.9f));
            Assert.False(players[0].TrackedThisFrame);
            Assert.Equal(1, players[0].Order);

            fixture.Send(Frames.Body(3, 0.9f), Frames.Body(2, -0.9f));
            Assert.Equal(3, players[0].LatestTrackingId);
            Assert.Equal(2, players[1].LatestTrackingId);
        }

        /// <summary>
        /// The restart pose is found for a body holding it, and not for arms down or the arms of
        /// the sample's aiming pose.
        /// </summary>
        [Fact]
        public void PoseDetectorFindsTheHeldRestartPoseOnly()
        {
            var detector = new PoseDetector(fixture.Sensor);
            detector.AddPose(new Pose(1, (float)Math.PI / 2, 0.5f, -1, "").AddFullArmPose((float)(Math.PI * 1.5), (float)Math.PI, 0f, (float)(Math.PI * 1.5), -1f));
            float found = -1;
            detector.OnPoseFound += (skeleton, pose, probability) => found = probability;
            Func<Skeleton, float> probabilityOf = person =>
            {
                found = -1;
                var skeletons = new[] { person, new Skeleton() };
                detector.UpdateSkeleton(new SkeletonFrame(skeletons), new DepthImageFrame(fixture.Sensor.CoordinateMapper, skeletons));
                return found;
            };

            Assert.InRange(probabilityOf(Frames.Body(1, -0.9f, (float)Math.PI * 1.5f, (float)Math.PI, 0, (float)Math.PI * 1.5f)), 0.9f, 1f);
            Assert.Equal(-1, probabilityOf(Frames.Body(1, -0.9f)));
            Assert.Equal(-1, probabilityOf(Frames.Body(1, -0.9f, 4f, 5.9f, 0, 4.9f)));
        }
    }
}
