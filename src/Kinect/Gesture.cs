/*
 * Defines a named gesture made of parts that must all report completion in the same update. Each
 * part is initialized with the gesture's time limit when it is added. UpdateSkeletonData feeds
 * every part the frame's skeleton and the elapsed time. ClonePrototype builds a fresh copy with
 * cloned parts, so copies keep independent progress.
 */
using System.Collections.Generic;
using Microsoft.Kinect;

namespace KinectArtillery.Main.Kinect
{
    public class Gesture
    {
        private List<GesturePart> gestureParts;
        
        public int Id { get; private set; }

        public float MaxTimeInS { get; private set; }

        public string Name { get; private set; }

        public bool CurrentlyActivated { get; private set; }

        public Gesture(int id, float maxTimeInS, string name)
        {
            Id = id;
            Name = name;
            MaxTimeInS = maxTimeInS;
            CurrentlyActivated = false;

            gestureParts = new List<GesturePart>();
        }

        #region Building

        public void AddGesturePart(GesturePart gesturePart)
        {
            this.gestureParts.Add(gesturePart);

            // Every part shares the gesture's MaxTimeInS, and parts added to a clone receive it
            // again here.
            gesturePart.Initialize(MaxTimeInS);
        }

        #endregion Building

        public bool UpdateSkeletonData(float deltaTime, KinectSensor kinect, Skeleton data, DepthImageFrame depthFrame)
        {
            bool allGesturePartsCompleted = true;

            bool completedTimeout;

            foreach (GesturePart gesturePart in gestureParts)
            {
                // All parts are visited until one times out, so a gesture with no parts returns
                // true on every call.
                if (!gesturePart.UpdateSkeletonData(deltaTime, kinect, data, depthFrame, out completedTimeout))
                {
                    allGesturePartsCompleted = false;
                }

                if (completedTimeout)
                {
                    // A timeout on any part resets every part, and the parts after it are not
                    // updated in this call.
                    Reset();
                    break;
                }
            }

            CurrentlyActivated = allGesturePartsCompleted;
            return allGesturePartsCompleted;
        }

        public void Reset()
        {
            CurrentlyActivated = false;
            foreach (GesturePart gesturePart in gestureParts)
            {
                gesturePart.Reset();
            }
        }

        public Gesture ClonePrototype()
        {
            Gesture clonedGesture = new Gesture(this.Id, this.MaxTimeInS, this.Name);

            foreach (GesturePart gesturePart in this.gestureParts)
            {
                clonedGesture.AddGesturePart(gesturePart.ClonePrototype());
            }

            return clonedGesture;
        }
    }
}
