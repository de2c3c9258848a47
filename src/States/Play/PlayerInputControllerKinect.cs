/*
 * Two-player Kinect input for the play state. It builds both Players, each with a 640x480 depth
 * image in its own colour, and links their pawns as opponents. It also registers a restart pose
 * with a PoseDetector. Each skeleton frame runs the base tracking and then pose detection, tracked
 * players get their hand positions, and the restart pose from an assigned player is handed to
 * PlayState. Draw forwards to both players.
 */
using KinectArtillery.Main.Kinect;
using KinectArtillery.Main.States.Play.Entities;
using Microsoft.Kinect;
using SFML.Graphics;

namespace KinectArtillery.Main.States.Play
{
    public class PlayerInputControllerKinect : BaseTwoPlayerInputController<Player>, PlayerInputController
   {
      PlayState playState;
      protected bool renderHelpers;

        protected const int POSE_RESTART = 1;

        protected PoseDetector poseDetector;

        public PlayerInputControllerKinect(PlayState playState, KinectSensor kinect, int neededPlayerCount, bool renderHelpers, object kinectThreadLocker) : base(kinect, neededPlayerCount, kinectThreadLocker)
        {
            Game game = playState.Game;
            RenderWindow window = game.Window;

            // Size of each player's depth image; Player places and scales the joints by the
            // image's Width and Height.
            uint width = 640;
            uint height = 480;

            players[0] = new Player(playState, 0, window, null, new PlayerDepthImage(kinect, width, height, uint.MaxValue, new[] { Constants.PLAYER_COLORS[0] }, true));
            players[1] = new Player(playState, 1, window, null, new PlayerDepthImage(kinect, width, height, uint.MaxValue, new[] { Constants.PLAYER_COLORS[1] }, true));

            // Cross-links the pawns so a loss of health can name the other pawn as winner.
            players[0].PlayerPawn.OtherPawn = players[1].PlayerPawn;
            players[1].PlayerPawn.OtherPawn = players[0].PlayerPawn;

            this.playState = playState;
            this.renderHelpers = renderHelpers;

            poseDetector = new PoseDetector(kinect);
            // Registers the restart pose under POSE_RESTART, the id OnPoseFound checks for.
            poseDetector.AddPose(new Pose(POSE_RESTART, (float)System.Math.PI / 2, 0.5f, -1, "").AddFullArmPose((float)(System.Math.PI * 1.5), (float)System.Math.PI, 0f, (float)(System.Math.PI * 1.5), -1f));
            poseDetector.OnPoseFound += OnPoseFound;

            RegisterSkeletonFrameHandler();
      }

      public override void TearDown()
      {
            // Unsubscribed before the base teardown so the detector stops calling into this
            // controller.
            poseDetector.OnPoseFound -= OnPoseFound;

            base.TearDown();
      }

        protected override void GlobalTracking(SkeletonFrame skeletonFrame, DepthImageFrame depthFrame)
        {
            base.GlobalTracking(skeletonFrame, depthFrame);

            // Poses are checked on every skeleton frame, after the base tracking.
            poseDetector.UpdateSkeleton(skeletonFrame, depthFrame);
        }

        protected override void TrackedPlayer(Player player, Skeleton skeletonData, DepthImageFrame depthFrame)
        {
            player.SetHandPositions(
                KinectHelper.GetDisplayPosition(kinect, skeletonData, JointType.HandLeft, KinectHelper.CameraType.Depth),
                KinectHelper.GetDisplayPosition(kinect, skeletonData, JointType.HandRight, KinectHelper.CameraType.Depth));
        }

        private void OnPoseFound(Skeleton data, Pose pose, float probability)
        {
            // Poses from skeletons not assigned to either player are ignored.
            Player player = GetPlayer(data.TrackingId);
            if (player == null)
            {
                return;
            }

            if(pose.Id == POSE_RESTART)
            {
                // Only the restart pose leads to an action; the restart decision is left to
                // PlayState.
                playState.RestartIfGameOver();
            }
        }

      public void Draw(RenderTarget renderTarget)
      {
         foreach(Player player in players)
         {
            player.Draw(renderTarget);
         }
      }
   }
}
