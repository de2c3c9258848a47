/*
 * Feeds each skeleton update to a list of gestures and raises EventGestureFound for every gesture
 * that reports completion. Time between updates is measured with the wall clock. Data that is not
 * fully tracked resets all gestures instead of being fed to them. ClonePrototype makes a detector
 * on the same sensor with cloned gestures and a fresh timer.
 */
using System.Collections.Generic;
using Microsoft.Kinect;
using System;

namespace KinectArtillery.Main.Kinect
{
    public class GestureDetector
    {
        public event GestureFoundDelegate EventGestureFound;

        private KinectSensor kinect;

        private List<Gesture> gestures;

        private DateTime? previousDateTime = null;

        public GestureDetector(KinectSensor kinect)
        {
            this.kinect = kinect;

            gestures = new List<Gesture>();
        }

        #region GestureDetector

        public void UpdateSkeletonData(Skeleton data, DepthImageFrame depthFrame)
        {
            DateTime now = DateTime.Now;

            // The first call has no previous time and uses 1 second. Later calls use the real gap,
            // e.g. calls 33 ms apart give 0.033.
            float deltaTime = 1.0f;

            if (previousDateTime != null)
            {
                deltaTime = (float) now.Subtract((DateTime)previousDateTime).TotalSeconds;
            }
            
            // This is stored before the tracking check, so an untracked update still restarts the
            // interval.
            previousDateTime = now;
            
            // Untracked data resets the gestures and is not fed to them.
            if (data.TrackingState != SkeletonTrackingState.Tracked)
            {
                ResetGestures();
                return;
            }

            // Update each gesture and check if it's completed.

            foreach (Gesture gesture in gestures)
            {
                if (gesture.UpdateSkeletonData(deltaTime, this.kinect, data, depthFrame))
                {
                    // The null check is needed because invoking an event with no subscribers would
                    // throw.
                    if (this.EventGestureFound != null)
                    {
                        this.EventGestureFound(data, gesture, this);
                    }
                }
            }
        }

        public void AddGesture(Gesture gesture)
        {
            this.gestures.Add(gesture);
        }

        #region Reset

        public void ResetGestures()
        {
            foreach (Gesture gesture in gestures)
            {
                gesture.Reset();
            }
        }

        #endregion Reset

        #region Cloning

        public GestureDetector ClonePrototype()
        {
            // previousDateTime is not copied, so the clone's first update again uses 1 second.
            GestureDetector clone = new GestureDetector(this.kinect);

            foreach (Gesture gesture in this.gestures)
            {
                clone.AddGesture(gesture.ClonePrototype());
            }

            return clone;
        }

        #endregion Cloning

        #endregion GestureDetector

        #region Delegates

        public delegate void GestureFoundDelegate(Skeleton data, Gesture gesture, GestureDetector gestureDetector);

        #endregion Delegates
    }
}
