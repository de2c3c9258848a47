/*
 * Kinect-driven player that links a tracked skeleton to a PlayerPawn on screen. Each frame Track
 * refreshes the player's depth image and anchors it to the bottom-left (Order 0) or bottom-right
 * corner. It maps the tracked joints onto that image and writes the bones into the pawn's skeleton
 * lines after swapping its two line lists. It then aims the gun and shield from the forearms and
 * runs the pawn's collision update. Draw shows the depth image, score and health text and optional
 * debug bones, but only once the player has been tracked at least once.
 */
using Microsoft.Kinect;
using SFML.Graphics;
using System.Collections.Generic;
using KinectArtillery.Main.Kinect;
using KinectArtillery.Main.Helper;
using SFML.Window;
using KinectTetris;

namespace KinectArtillery.Main.States.Play.Entities
{
    public class Player : BaseTwoPlayerInputControllerPlayer
    {
        private readonly PlayState playState;

        private RenderWindow window;

        /// <summary>
        /// Every joint read by SetPawnBones or UpdatePawn must be in this list, otherwise the
        /// joints dictionary lookup throws KeyNotFoundException.
        /// </summary>
        private readonly JointType[] TRACKED_JOINTS = new[]
   {
      JointType.HipCenter,
      JointType.Spine,
      JointType.ShoulderCenter,
      JointType.Head,

      JointType.ShoulderLeft,
      JointType.ElbowLeft,
      JointType.WristLeft,
      JointType.HandLeft,

      JointType.ShoulderRight,
      JointType.ElbowRight,
      JointType.WristRight,
      JointType.HandRight,

      JointType.HipLeft,
      JointType.KneeLeft,
      JointType.AnkleLeft,
      JointType.FootLeft,

      JointType.HipRight,
      JointType.KneeRight,
      JointType.AnkleRight,
      JointType.FootRight
   };

        /// <summary>
        /// Hand positions in target-resolution pixels, filled by SetHandPositions.
        /// </summary>
        public Vector2f[] HandPositions { get; private set; }

        private PlayerDepthImage playerDepthImage;
        public PlayerPawn PlayerPawn;

        private ConvexShape debugShape;

        /// <summary>
        /// Screen positions of the tracked joints from the latest tracked frame; they keep their
        /// values while tracking is lost.
        /// </summary>
        private Dictionary<JointType, Vector2f> joints;

        private Vector2f imagePosition;
        private Text textPoints;
        private Text textHealth;

        /// <summary>
        /// Set on the first tracked frame and never cleared.
        /// </summary>
        private bool wasTracked;

        public Player(PlayState playState, int number, RenderWindow window, Texture image, PlayerDepthImage playerDepthImage) : base(number)
        {
            ResetTrackingId();

            this.playState = playState;
            this.window = window;

            // hand positions
            HandPositions = new Vector2f[2];
            for (int i = 0; i < 2; i++)
            {
                HandPositions[i] = new Vector2f();
            }

            // player depth image
            this.playerDepthImage = playerDepthImage;

            // player pawn
            PlayerPawn = new PlayerPawn(playState);
            // number doubles as an index into the colour table, so it must be a valid index there.
            PlayerPawn.Color = Constants.PLAYER_COLORS[number];

            // joints
            joints = new Dictionary<JointType, Vector2f>();
            // A four-point shape whose points are paired up; with an outline it draws as a thick
            // line.
            debugShape = new ConvexShape(4);
            foreach (JointType jointType in TRACKED_JOINTS)
            {
                joints[jointType] = new Vector2f();
            }

            textPoints = new Text("Score", playState.standardFont, 64);
            textHealth = new Text("Health", playState.standardFont, 64);

            wasTracked = false;
        }

        public void Draw(RenderTarget renderTarget)
        {
            if (!wasTracked)
            {
                // Until the first tracking, nothing is drawn, not even the score.
                return;
            }

            // depth image
            Sprite imageSprite = playerDepthImage.Sprite;
            // The last position computed in Track, so the image stays in place while tracking is
            // lost.
            imageSprite.Position = imagePosition;
            renderTarget.Draw(imageSprite);

            // update text
            textPoints.DisplayedString = "Points: " + PlayerPawn.Points;
            textHealth.DisplayedString = "Health: " + PlayerPawn.Health;

            // position text
            int borderHorizontal = 50;
            int borderVertical = 50;
            // For the right-hand player the offset is chosen so the health text ends 50 pixels
            // from the right edge: its X works out to TARGET_WIDTH minus the text width minus 50,
            // whatever imagePosition.X is.
            if (Order == 1)
            {
                borderHorizontal = (int)(Constants.TARGET_WIDTH - textHealth.GetLocalBounds().Width - borderHorizontal - imagePosition.X);
            }
            // Points sit 100 pixels and health 50 pixels above the top of the depth image.
            textPoints.Position = imagePosition + new Vector2f(borderHorizontal, -borderVertical * 2);
            textHealth.Position = imagePosition + new Vector2f(borderHorizontal, -borderVertical);

            // draw text
            renderTarget.Draw(textPoints);
            renderTarget.Draw(textHealth);

            if(Constants.DEBUG_SHOW_SKELETONS)
            {
                foreach (Line line in PlayerPawn.currentSkeletonLines)
                {
                    // Duplicating each end point gives a zero-width quad that only the outline
                    // makes visible.
                    debugShape.SetPoint(0, line.point1);
                    debugShape.SetPoint(1, line.point1);
                    debugShape.SetPoint(2, line.point2);
                    debugShape.SetPoint(3, line.point2);
                    debugShape.OutlineColor = Color.Blue;
                    debugShape.OutlineThickness = 5;
                    renderTarget.Draw(debugShape);
                }
            }
        }

        ///////////////////////////////////////////////////////////////////////
        // Methods
        ///////////////////////////////////////////////////////////////////////

        public void SetHandPositions(params Vector2f[] newHandPositions)
        {
            // newHandPositions needs at least two entries, left then right; fewer throws and
            // extras are ignored. Normalised input is scaled to target pixels.
            for (int i = 0; i < 2; i++)
            {
                // Array elements of a struct type are variables, so this changes the stored vector
                // in place.
                HandPositions[i].X = newHandPositions[i].X * Constants.TARGET_WIDTH;
                HandPositions[i].Y = newHandPositions[i].Y * Constants.TARGET_HEIGHT;
            }
        }

        public override void Track(KinectSensor kinect, DepthImageFrame depthImageFrame)
        {
            // Gun and shield are shown only while this player is tracked.
            PlayerPawn.Gun.ActiveAndVisible = TrackedThisFrame;
            PlayerPawn.Shield.Visible = TrackedThisFrame;


            if (TrackedThisFrame)
            {
                wasTracked = true;

                // Colours only this player's skeleton in its own depth image.
                playerDepthImage.AssignColorsToSkeletonsAndClearAllOther(SkeletonIndex);
            }

            // The image is refreshed every frame, tracked or not.
            playerDepthImage.UpdateImage(depthImageFrame);
            base.Track(kinect, depthImageFrame);

            if (!TrackedThisFrame)
            {
                return;
            }

            // image position
         if (Order == 0)
         {
            // Image bottom-aligned; Order 0 sits at the left edge, the other order at the right
            // edge.
            imagePosition = new Vector2f(0, Constants.TARGET_HEIGHT - playerDepthImage.Height);
         }
         else
         {
            imagePosition = new Vector2f(Constants.TARGET_WIDTH - playerDepthImage.Width, Constants.TARGET_HEIGHT - playerDepthImage.Height);
         }
         Vector2f jointPosition;
         foreach (JointType jointType in TRACKED_JOINTS)
            {
                // Normalised joint coordinates are mapped onto the drawn image, e.g. (0.5, 0.5) on
                // a 640x480 image at (0, y) lands at (320, y + 240), so the bones overlay the
                // depth picture.
                jointPosition = KinectHelper.GetDisplayPosition(kinect, skeletonDataThisFrame, jointType, KinectHelper.CameraType.Depth);
                jointPosition.X = imagePosition.X + jointPosition.X * playerDepthImage.Width;
                jointPosition.Y = imagePosition.Y + jointPosition.Y * playerDepthImage.Height;
                joints[jointType] = jointPosition;
            }

         // Update pawn lines
         {
            // Swapping instead of allocating keeps last frame's lines in previousSkeletonLines;
            // the old previous list is reused and overwritten below.
            List<Line> oldList = PlayerPawn.previousSkeletonLines;
            PlayerPawn.previousSkeletonLines = PlayerPawn.currentSkeletonLines;
            PlayerPawn.currentSkeletonLines = oldList;

            // These calls write 3+2+2+4+4 = 15 bones, which must not exceed the 15 lines
            // PlayerPawn allocates.
            int pawnBonesIndex = 0;
            
            // Main Skeleton
            SetPawnBones(ref pawnBonesIndex, JointType.HipCenter, JointType.Spine, JointType.ShoulderCenter, JointType.Head);
            SetPawnBones(ref pawnBonesIndex, JointType.ShoulderCenter, JointType.ShoulderLeft, JointType.ElbowLeft);
            SetPawnBones(ref pawnBonesIndex, JointType.ShoulderCenter, JointType.ShoulderRight, JointType.ElbowRight);

            // Left Body
            SetPawnBones(ref pawnBonesIndex, JointType.HipCenter, JointType.HipLeft, JointType.KneeLeft, JointType.AnkleLeft, JointType.FootLeft);

            // Right Body
            SetPawnBones(ref pawnBonesIndex, JointType.HipCenter, JointType.HipRight, JointType.KneeRight, JointType.AnkleRight, JointType.FootRight);

            // Runs after the bones are written, because the pawn's collision test reads
            // currentSkeletonLines.
            UpdatePawn();
         }
      }

      /// <summary>
      /// Treats the joints as a chain, writing one bone per consecutive pair, so 4 joints give 3
      /// bones. The shared index is passed by ref, so later calls append after earlier ones.
      /// </summary>
      private void SetPawnBones(ref int pawnBonesIndex, params JointType[] jointTypes)
      {
         for(int i = 0; i < (jointTypes.Length) - 1; i++)
         {
            var line = PlayerPawn.currentSkeletonLines[pawnBonesIndex++];
            line.point1 = joints[jointTypes[i]];
            line.point2 = joints[jointTypes[i+1]];
         }
      }

      /// <summary>
      /// The left player (Order 0) aims the gun with the left forearm facing right and holds the
      /// shield on the right forearm; Order 1 is the mirror image.
      /// </summary>
      private void UpdatePawn()
      {
         Vector2f joint1;
         Vector2f joint2;
         Direction direction;
         Vector2f shieldPoint1;
         Vector2f shieldPoint2;

         if (Order == 0)
         {
            direction = Direction.Right;
            joint1 = joints[JointType.WristLeft];
            joint2 = joints[JointType.ElbowLeft];
            shieldPoint1 = joints[JointType.WristRight];
            shieldPoint2 = joints[JointType.ElbowRight];
         }
         else
         {
            direction = Direction.Left;
            joint1 = joints[JointType.WristRight];
            joint2 = joints[JointType.ElbowRight];
            shieldPoint1 = joints[JointType.WristLeft];
            shieldPoint2 = joints[JointType.ElbowLeft];
         }

         PlayerPawn.Order = Order;

         // gun
         PlayerPawn.Gun.Position = joint1;
         // The gun sits at the wrist and takes its angle from the elbow and wrist pair.
         PlayerPawn.Gun.AngleRadians = Extensions.GetAngleTo(joint2, joint1);
         PlayerPawn.Gun.Direction = direction;

         // shield
         PlayerPawn.Shield.Position = (shieldPoint1 + shieldPoint2) / 2;
         PlayerPawn.Shield.Angle = Extensions.GetAngleTo(shieldPoint2, shieldPoint1);
         PlayerPawn.Shield.Direction = direction;

         // Called last so the collision update sees this frame's gun, shield and bones.
         PlayerPawn.Update();
      }

      public override void TearDown()
      {
         base.TearDown();
      }
   }
}
