/*
 * Base for input controllers that follow two people seen by a Kinect sensor. After
 * RegisterSkeletonFrameHandler subscribes, each frame's skeleton and depth data go to ProcessFrame
 * under the shared kinectThreadLocker. Subclasses may override the empty virtual hooks
 * GlobalTracking, TrackedPlayer and GlobalAfterTracking. The same lock guards IsPlayerReady, so
 * reads of player state do not interleave with a frame being processed. TearDown unsubscribes,
 * tears down each player and sets a flag so that late frames are ignored.
 */
using Microsoft.Kinect;
using System.Linq;
using System.Collections.Generic;

namespace KinectArtillery.Main.Kinect
{
    /// <summary>
    /// Tracks two players.
    /// </summary>
    public abstract partial class BaseTwoPlayerInputController<TPlayer> where TPlayer : BaseTwoPlayerInputControllerPlayer
    {
        // The active sensor.
        protected KinectSensor kinect;
        
        /// <summary>
        /// The constructor fixes this at two slots that start null, so the slots must be filled
        /// before TearDown, GetPlayer or IsPlayerReady touch them.
        /// </summary>
        protected TPlayer[] players;

        // The number of people we need to continue
        // displaying the players.
        protected int neededPlayerCount;
        
        protected int numberOfDetectedPeople = -1;

        /// <summary>
        /// The creator supplies this lock object, and both frame handling and IsPlayerReady lock on
        /// it.
        /// </summary>
        protected object kinectThreadLocker;
        
        private Skeleton[] skeletons;

        private List<Skeleton> trackedSkeletons;

        private bool tornDown;

        protected BaseTwoPlayerInputController(KinectSensor kinect, int neededPlayerCount, object kinectThreadLocker)
        {
            this.kinect = kinect;
            this.neededPlayerCount = neededPlayerCount;
            this.kinectThreadLocker = kinectThreadLocker;

            players = new TPlayer[2];

            skeletons = new Skeleton[0];
            trackedSkeletons = new List<Skeleton>();

            tornDown = false;
        }

        protected void RegisterSkeletonFrameHandler()
        {
            kinect.AllFramesReady += OnAllFramesReady;
        }

        #region Tear down

        /// <summary>
        /// Calls the tear down on every player and removes callbacks.
        /// </summary>
        public virtual void TearDown()
        {
            kinect.AllFramesReady -= OnAllFramesReady;

            foreach(TPlayer player in players)
            {
                player.TearDown();
            }

            // This is set after unsubscribing, and any handler call that reaches the check
            // afterwards returns without processing.
            tornDown = true;
        }

        #endregion Tear down

        #region Respond to Kinect frame

        private void OnAllFramesReady(object sender, AllFramesReadyEventArgs e)
        {
            lock (kinectThreadLocker)
            {
                if (tornDown)
                {
                    // If the kinect controller is tearing down, ignore the frame updates
                    // so it can actually tear down.
                    return;
                }

                // Both frames are disposed at the end of the using blocks. Either one can be null,
                // and then the whole frame is skipped.
                using (SkeletonFrame skeletonFrame = e.OpenSkeletonFrame())
                {
                    using (DepthImageFrame depthFrame = e.OpenDepthImageFrame())
                    {
                        if (skeletonFrame == null || depthFrame == null)
                        {
                            return;
                        }

                        ProcessFrame(skeletonFrame, depthFrame);
                    }
                }
            }
        }

        protected virtual void GlobalTracking(SkeletonFrame skeletonFrame, DepthImageFrame depthFrame)
        { }

        protected virtual void GlobalAfterTracking()
        { }

        #region Player

        protected virtual void TrackedPlayer(TPlayer player, Skeleton skeletonData, DepthImageFrame depthFrame)
        { }

        #endregion Player

        #endregion Respond to Kinect frame

        #region Player and skeleton getter

        /// <summary>
        /// Returns the first player whose latest tracking id equals the argument, or null when none
        /// does.
        /// </summary>
        public TPlayer GetPlayer(int trackingId)
        {
            return players.FirstOrDefault(player =>
            {
                return player.CheckTrackingId(trackingId);
            });
        }

        #region IsPlayerReady

        /// <summary>
        /// playerNumber indexes the two-slot array, so only 0 and 1 are valid. True means that
        /// player received skeleton data in the current frame.
        /// </summary>
        public bool IsPlayerReady(int playerNumber)
        {
            lock (kinectThreadLocker)
            {
                return players[playerNumber].TrackedThisFrame;
            }
        }

        #endregion IsPlayerReady

        #endregion Player and skeleton getter
    }
}
