/*
 * Holds per-person tracking state for the two-player controller. Each frame, BeforeTracking moves
 * the current tracked flag into TrackedLastFrame and clears the frame data. Then either
 * TrackedIfTrackingIdMatches picks up the skeleton with the remembered tracking id, or
 * SetNewTrackingId binds the player to a new one. ResetTrackingId forgets the id so that a
 * different person can be taken.
 */
using Microsoft.Kinect;

namespace KinectArtillery.Main.Kinect
{
    public class BaseTwoPlayerInputControllerPlayer
    {
        protected Skeleton skeletonDataThisFrame;
        protected DepthImageFrame depthImageThisFrame;

        public int Number { get; private set; }

        /// <summary>
        /// For later sorting needed, e.g. for the Highlight.
        /// </summary>
        public int Order { get; set; }
        public bool TrackedLastFrame { get; private set; }
        /// <summary>
        /// This depends only on whether skeleton data was stored since the last BeforeTracking or
        /// ResetTrackingId.
        /// </summary>
        public bool TrackedThisFrame
        {
            get
            {
                return skeletonDataThisFrame != null;
            }
        }
        public int LatestTrackingId { get; private set; }

        /// <summary>
        /// Must have been determined this frame.
        /// </summary>
        public int SkeletonIndex { get; private set; }

        public Skeleton SkeletonData
        {
            get
            {
                return skeletonDataThisFrame;
            }
        }

        public BaseTwoPlayerInputControllerPlayer(int number)
        {
            this.Number = number;

            ResetTrackingId();

            this.TrackedLastFrame = false;
        }

        /// <summary>
        /// Example: with LatestTrackingId 7, a skeleton at index 3 whose TrackingId is 7 stores
        /// index 3 and the data, then returns true. Any other id leaves the state untouched and
        /// returns false.
        /// </summary>
        public bool TrackedIfTrackingIdMatches(int skeletonIndex, Skeleton data, DepthImageFrame depthImage)
        {
            if (LatestTrackingId == data.TrackingId)
            {
                this.SkeletonIndex = skeletonIndex;
                skeletonDataThisFrame = data;
                depthImageThisFrame = depthImage;
                return true;
            }

            return false;
        }

        public virtual void BeforeTracking()
        {
            // This must run before the new data is stored, otherwise TrackedLastFrame would copy
            // the flag of the new frame.
            TrackedLastFrame = TrackedThisFrame;

            SkeletonIndex = -1;
            skeletonDataThisFrame = null;
            depthImageThisFrame = null;
        }

        public virtual void Track(KinectSensor kinect, Microsoft.Kinect.DepthImageFrame depthImageFrame)
        { }

        public bool CheckTrackingId(int trackingId)
        {
            return trackingId == LatestTrackingId;
        }

        /// <summary>
        /// Allows to track a new TrackingId.
        /// 
        /// Otherwise the TrackedIfTrackingIdMatches will return false.
        /// </summary>
        public void ResetTrackingId()
        {
            // -1 is the no-id marker that CheckTrackingId and TrackedIfTrackingIdMatches compare
            // against.
            this.LatestTrackingId = -1;
            SkeletonIndex = -1;
            skeletonDataThisFrame = null;
            depthImageThisFrame = null;
        }

        public void SetNewTrackingId(int skeletonIndex, Skeleton data, DepthImageFrame depthImage)
        {
            this.LatestTrackingId = data.TrackingId;
            this.SkeletonIndex = skeletonIndex;
            skeletonDataThisFrame = data;
            depthImageThisFrame = depthImage;
        }

        #region Player tear down

        /// <summary>
        /// Can callback stuff.
        /// </summary>
        public virtual void TearDown()
        { }

        #endregion Player tear down
    }
}
