/*
 * State of one player's in-game body: health, score, colour, a Gun and a Shield entity, and two
 * lists of 15 skeleton lines. Player rewrites and swaps these lists each frame. Update tests every
 * projectile fired by someone else against the current bones and the shield segment. A bone hit
 * removes the projectile and costs one health; a shield touch only removes it. Score and health
 * changes both call CheckWinningCondition, which ends the game through PlayState.
 */
using KinectArtillery.Main.Helper;
using SFML.Window;
using SFML.Graphics;
using System;
using System.Collections.Generic;

namespace KinectArtillery.Main.States.Play.Entities
{
    public class PlayerPawn
    {
        private PlayState playState;

        public Gun Gun;
        public Shield Shield;

        /// <summary>
        /// Swapped by Player every frame; only the current list takes part in the hit test.
        /// </summary>
        public List<Line> previousSkeletonLines;
        public List<Line> currentSkeletonLines;

        public int Order { get; set; }

        public int Health { get; set; }
        public int Points { get; set; }

        /// <summary>
        /// Declared the winner when this pawn runs out of health; linked by the input controller.
        /// </summary>
        public PlayerPawn OtherPawn { get; set; }
        public Color Color { get; set; }

        public PlayerPawn(PlayState playState)
        {
            Color = Color.White;

            this.playState = playState;
            // Added to the shared entity list so they are updated and drawn with everything else.
            playState.Entities.Add(Gun = new Gun(playState, this));
            playState.Entities.Add(Shield = new Shield(playState, this));

            Order = 0;
            previousSkeletonLines = new List<Line>();
            currentSkeletonLines = new List<Line>();

            // One line for each of the 15 bones that Player fills; a line left at the origin would
            // catch shots near the top-left corner.
            for (int i = 0; i < 15; i++)
            {
                previousSkeletonLines.Add(new Line());
                currentSkeletonLines.Add(new Line());
            }

            Health = Constants.PLAYER_START_HEALTH;
            Points = 0;
        }

        public void Update()
        {
            // Refreshed first so the shield test below uses this frame's endpoints.
            Shield.UpdateCollisionPolygon();

            // A projectile removed from Entities inside ForEach stays until the next walk, since
            // EntityList defers the removal.
            playState.Entities.ForEach(e => {
                // A player's own projectiles never hurt them.
                if (e is Projectile projectile && projectile.ShotByPlayer != this)
                {
                    for (int i = 0; i < currentSkeletonLines.Count; i++)
                    {
                        var currentLine = currentSkeletonLines[i];
                        var previousLine = previousSkeletonLines[i];

                        // A hit means the projectile centre lies within its radius of a bone
                        // segment; break limits the bone damage to one per projectile per update.
                        if (GetDistancePointLineSegment(projectile.Position, currentLine.point1, currentLine.point2) < Projectile.radius)
                        {

                            playState.Entities.Remove(projectile);

                            Hit();
                            break;
                        }
                    }

                    // The shield segment takes the projectile away without any damage.
                    if (GetDistancePointLineSegment(projectile.Position, Shield.Point1, Shield.Point2) < Projectile.radius)
                    {
                        playState.Entities.Remove(projectile);
                    }
                }
            });
        }

        ///////////////////////////////////////////////////////////////////////
        // Static Methods
        ///////////////////////////////////////////////////////////////////////

        static bool PolygonContains(Vector2f[] points, Vector2f pos)
        {
            int i;
            int j;
            int n = points.Length;
            bool res = false;
            for (i = 0, j = n - 1; i < n; j = i++)
            {
                if ((points[i].Y <= pos.Y && pos.Y < points[j].Y) || (points[j].Y <= pos.Y && pos.Y < points[i].Y))
                    if (pos.X < (points[j].X - points[i].X) * (pos.Y - points[i].Y) / (points[j].Y - points[i].Y) + points[i].X)
                    {
                        res = !res;
                    }
            }
            return res;
        }

        /// <summary>
        /// Projects p onto the segment and clamps to the ends. Example: p (5,5) on segment
        /// (0,0)-(10,0): dx 10, dy 0, t = 50/100 = 0.5, closest (5,0), distance 5.
        /// </summary>
        public static float GetDistancePointLineSegment(Vector2f p, Vector2f lineP1, Vector2f lineP2)
        {
            float dx = lineP2.X - lineP1.X;
            float dy = lineP2.Y - lineP1.Y;
            if ((dx == 0) && (dy == 0))
            {
                // It's a point not a line segment.
                lineP2.X = lineP2.X + 1;
                lineP2.Y = lineP2.Y + 1;
                // Stretches the segment by (1,1) so the divisor below becomes 2 instead of zero.
                dx = 1;
                dy = 1;
            }

            // Calculate the t that minimizes the distance.
            float t = ((p.X - lineP1.X) * dx + (p.Y - lineP1.Y) * dy) / (dx * dx + dy * dy);

            // See if this represents one of the segment's
            // end points or a point in the middle.
            Vector2f closest;
            // t below 0 lies before lineP1 and t above 1 lies past lineP2, so the nearest point
            // becomes that end point.
            if (t < 0)
            {
                closest = new Vector2f(lineP1.X, lineP1.Y);
            }
            else if (t > 1)
            {
                closest = new Vector2f(lineP2.X, lineP2.Y);
            }
            else
            {
                closest = new Vector2f(lineP1.X + t * dx, lineP1.Y + t * dy);
            }

            Vector2f diff = closest - p;

            return (float)Math.Sqrt(diff.X * diff.X + diff.Y * diff.Y);
        }

        public void AddScorePoint()
        {
            Points += 1;
            // The win check runs before the score sound plays.
            CheckWinningCondition();
            SoundManager.Instance.PlaySound(SoundEvent.AddScore);
        }

        private void CheckWinningCondition()
        {
            // Health is checked first, so a pawn with no health loses even if its score has also
            // reached the goal.
            if (Health <= 0)
            {
                playState.GameOver(OtherPawn);
            }
            else if (Points >= Constants.PLAYER_WIN_SCORE)
            {
                playState.GameOver(this);
            }
        }

        public void Hit()
        {
            // Health has no lower limit; every further hit checks the game end again.
            Health -= 1;
            SoundManager.Instance.PlaySound(SoundEvent.PlayerHit);


            CheckWinningCondition();
        }
    }
}
